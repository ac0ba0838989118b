/*
 * PlayMaker action that yaws the owner's local rotation toward a left or right limit while a look
 * key is held, and back to a rest rotation otherwise. The rest rotation is captured on entry. It
 * is replaced by the driving pivot's rotation offset whenever the camera service reports a change
 * to a driving pivot. The handler is subscribed on entry and removed on exit.
 */
using TellaDor.Inputs;
using HutongGames.PlayMaker;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.AWSCamera
{
    [ActionCategory("JALTALOR Camera Behaviours")]
    public class CameraRotationByInputAction : FsmStateAction
    {
        [RequiredField]
        public FsmOwnerDefault gameObject;
        /// <summary>
        /// Slerp factor per second, multiplied by the frame time on each update; larger values
        /// close the gap faster.
        /// </summary>
        public FsmFloat RotationSmoothness;
        public FsmFloat RotationLimitLeft;
        public FsmFloat RotationLimitRight;
        public FsmBool EnableBehaviour;

        private bool leftPressed = false;
        private bool rightPressed = false;

        /// <summary>
        /// Rest rotation the camera returns to when no look key is held.
        /// </summary>
        private Quaternion initialRotation;
        private Transform cameraTransform;

        private IInputService inputService;
        private IAWSCameraService cameraService;

        [Inject]
        private void Resolve(
            IInputService input,
            IAWSCameraService cs)
        {
            inputService = input;
            cameraService = cs;
        }
     // code that runs when entering the state

        public override void OnEnter(){
            var cameraObject = Fsm.GetOwnerDefaultTarget(this.gameObject);
            this.cameraTransform = cameraObject.transform;
            this.initialRotation = cameraTransform.localRotation;
            // Must be matched by the removal in OnExit so that repeated entries do not stack
            // handlers.
            cameraService.OnCameraPivotChanged += UpdateCameraPivot;
        }

        public override void OnExit(){
            cameraService.OnCameraPivotChanged -= UpdateCameraPivot;
        }

        void UpdateCameraPivot(ILogicCamera camera, Pivot pivot, PIVOT_TYPE type){
            if(type == PIVOT_TYPE.DRIVING){
                // Only driving pivots update the rest rotation; changes to other pivot types are
                // ignored.
                initialRotation = Quaternion.Euler(pivot.GetPivotTypeInfo(PIVOT_TYPE.DRIVING).RotationOffset);
            }
        }

        public override void OnUpdate()
        {
            // While the behaviour is disabled, the rotation stays where it is.
            if (!EnableBehaviour.Value) return;

            leftPressed = inputService.GetButton(Input.LookLeftkey);
            rightPressed = inputService.GetButton(Input.LookRightKey);

            // Left wins when both keys are held. Example: a RotationSmoothness of 5 at 60 fps
            // moves about 8 percent of the remaining angle per frame.
            if (leftPressed) {
                cameraTransform.localRotation = Quaternion.Slerp(cameraTransform.localRotation, Quaternion.Euler(new Vector3(0, -RotationLimitLeft.Value, 0)), RotationSmoothness.Value * Time.deltaTime);
            }
            else if (rightPressed) {
                cameraTransform.localRotation = Quaternion.Slerp(cameraTransform.localRotation, Quaternion.Euler(new Vector3(0, RotationLimitRight.Value, 0)), RotationSmoothness.Value * Time.deltaTime);
            }
            else {
                cameraTransform.localRotation = Quaternion.Slerp(cameraTransform.localRotation, this.initialRotation, RotationSmoothness.Value * Time.deltaTime);
            }
        }
    }
}
