/*
 * PlayMaker action that keeps the owner camera behind a target at a set distance and height and
 * always looks at the target. Yaw and height are eased with separate damping. Transforms are
 * cached on entry. Each late update snaps the camera next to the target if it has fallen too far
 * behind, then rebuilds its position from the damped yaw and height.
 */
using TellaDor.Inputs;
using HutongGames.PlayMaker;
using UnityEngine;

namespace TellaDor.Services.AWSCamera
{
    [ActionCategory ("JALTALOR Camera Behaviours")]
    public class CrashCameraSmoothAction : FsmStateAction
    {
        [RequiredField]
        public FsmOwnerDefault gameObject;
        public FsmGameObject targetObject;

        public FsmFloat Distance;
        public FsmFloat Height;
        public FsmFloat RotationDamping;
        public FsmFloat HeightDamping;

        private GameObject cachedOwnerObject;
        private Transform myTransform;
        private Transform targetTransform;

        public override void OnEnter ()
        {
            cachedOwnerObject = Fsm.GetOwnerDefaultTarget (gameObject);
            myTransform = cachedOwnerObject.transform;
            targetTransform = targetObject.Value.transform;
        }

        public override void OnLateUpdate(){
            if(ObjectUtil.IsNull(myTransform) || ObjectUtil.IsNull(targetTransform)){
                return;
            }
            // Jumps when the camera is farther than Distance plus 20 units, for example beyond 30
            // with a Distance of 10; it is then placed Height above the target with the target's
            // rotation.
            if(Mathf.Abs (Vector3.Distance(myTransform.position, targetTransform.position)) > Mathf.Abs(Distance.Value)+20){
                myTransform.position = targetTransform.position + new Vector3(0, this.Height.Value, 0);
                myTransform.rotation = targetTransform.rotation;
            }

            var wantedRotationAngle = targetTransform.eulerAngles.y;
            var wantedHeight = targetTransform.position.y + Height.Value;
            var currentRotationAngle = myTransform.eulerAngles.y;
            var currentHeight = myTransform.position.y;

            // LerpAngle handles wrapping, so easing from 350 to 10 degrees passes through 0 rather
            // than back through 180.
            currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, RotationDamping.Value * Time.deltaTime);
            currentHeight = Mathf.Lerp(currentHeight, wantedHeight, HeightDamping.Value * Time.deltaTime);

            var currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);

            myTransform.position = targetTransform.position;
            // The position is the target minus Distance along the damped yaw's forward, so only
            // the yaw places the camera, not the target's pitch or roll.
            myTransform.position -= currentRotation * Vector3.forward * Distance.Value;

            // The height is then replaced by the damped height, keeping x and z from the step
            // above.
            myTransform.position = new Vector3(myTransform.position.x, currentHeight, myTransform.position.z);

            myTransform.LookAt(targetTransform);
        }
    }
}
