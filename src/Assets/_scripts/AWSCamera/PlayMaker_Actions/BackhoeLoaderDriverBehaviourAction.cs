/*
 * PlayMaker action that seats the camera on the backhoe loader's rotating seat and turns that seat
 * by input and mode in each late update. Injection looks for the seat descriptor on the main
 * vehicle model; when it is present, the action keeps the input service, the seat transform and
 * the backhoe mode component. OnEnter moves the camera under the seat and creates a follower
 * object beneath it, which the first late update moves up to the camera's parent. In front mode
 * the seat yaws to a left or right limit while a look key is held; in any other mode it faces
 * backwards.
 */
using VehicleDynamics;
using HutongGames.PlayMaker;
using Zenject;
using UnityEngine.Assertions;
using UnityEngine;
using VehicleDynamics.Descriptors.Algoryx;

namespace TellaDor.Services.AWSCamera
{
    [ActionCategory("JALTALOR Camera Behaviours")]
    public class BackhoeLoaderDriverBehaviourAction : BaseCameraBehaviourAction
    {
        public FsmGameObject Parent;
        public FsmBool ResetLocalPosition;
        public FsmBool ResetLocalRotation;
        public FsmFloat RotationLimitLeft;
        public FsmFloat RotationLimitRight;
        public float timeSmooth = 2.0f;

        /// <summary>
        /// Assigned only when the seat descriptor is found, together with the seat transform and
        /// the backhoe component.
        /// </summary>
        private IInputService inputService;

        /// <summary>
        /// Set on each entry so that the next late update reparents the follower object exactly
        /// once.
        /// </summary>
        private bool _first;
        private BackhoeLoaderDriverBehaviourData _sfData;
        private GameObject _cachedObject;
        private Transform _rotatingSeatTransform;
        /// <summary>
        /// Seat local rotation that the seat eases toward; it starts as the seat's rotation at
        /// entry.
        /// </summary>
        private Quaternion _targetRotation;
        private IBackhoeLoaderMode backhoe;
        private GameObject _targetfollower;
        private Transform _target;
        private Transform _currentCameraTransform; 
      

        [Inject]
        private void Resolve(
            [InjectOptional] IVehicleService vehicleService,
            IContextService context, 
            IInputService input)
        {
            if(vehicleService == null || vehicleService.MainVehicle == null) {
                return;
            }

            // The descriptor is read from the model's root object itself, not from its children.
            var backhoeLoaderSeat = vehicleService.MainVehicle.Model3D.GetComponent<BackhoeLoaderSeatDescriptor>();

            if (backhoeLoaderSeat != null){
                inputService = input;
                _rotatingSeatTransform = backhoeLoaderSeat.RotatingSeat;
                backhoe = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IBackhoeLoaderMode>();
            }

        }
      
        public override void OnPreprocess()
        {  
            base.OnPreprocess();
            // Enables late updates so that this action's OnLateUpdate, which drives the seat and
            // camera motion, is run.
            Fsm.HandleLateUpdate = true;
        }

        public override void OnEnter()
        {
            _first = true;
            var go = Fsm.GetOwnerDefaultTarget(this.gameObject);

            if (go != null) {
                // The reset options apply relative to Parent; the later reparent to the seat keeps
                // that world pose, so the seat ends up as the final parent.
                go.transform.parent = this.Parent.Value == null ? null : this.Parent.Value.transform;
                if (ResetLocalPosition.Value) { go.transform.localPosition = Vector3.zero; }
                if (ResetLocalRotation.Value) { go.transform.localRotation = Quaternion.identity; }
            }

            // The cast throws if the FSM's data object is a different behaviour data type.
            _sfData = (BackhoeLoaderDriverBehaviourData)cameraBehaviourData.Value;
            _cachedObject = Fsm.GetOwnerDefaultTarget(this.gameObject);

            _cachedObject.transform.parent = _rotatingSeatTransform;
            _currentCameraTransform = _cachedObject.transform;

            // The starting target equals the current seat rotation, so the seat stays still until
            // a backhoe component supplies a target.
            _targetRotation = _rotatingSeatTransform.localRotation;

            // The follower is created once under the camera with a reset local transform, so it
            // starts at the camera's pose.
            if (_targetfollower == null)
            {
                _targetfollower = new GameObject("TargetFollower");
                _targetfollower.transform.SetParent(_currentCameraTransform);
                TransformUtils.ResetLocalTransform(_targetfollower.transform);
            }
        }

        public override void OnLateUpdate()
        {
            if (_first)
            {
                // Moving the follower to the camera's parent after the first frame keeps its world
                // pose but stops it turning with the camera.
                _targetfollower.transform.SetParent(_currentCameraTransform.parent);
                _first = false;
            }
            DoRotatingSeatBehaviour();
        }

        private void DoRotatingSeatBehaviour() {

            // Without a backhoe component, the target stays the rotation captured on entry.
            if (ObjectUtil.IsNotNull(backhoe)) {
                _targetRotation = CalculateTargetRotation();
            }

            if(_rotatingSeatTransform.localRotation != _targetRotation) {
                // The seat turns at most timeSmooth degrees per second, 2 by default, so a 180
                // degree turn takes 90 seconds.
                _rotatingSeatTransform.localRotation = Quaternion.RotateTowards(_rotatingSeatTransform.localRotation, _targetRotation, Time.deltaTime * timeSmooth);
            }

            // In front mode the camera's own local rotation also eases back to identity at the
            // same rate.
            if (ObjectUtil.IsNotNull(backhoe) && backhoe.BackhoeMode == BackhoeLoaderModeComponent.BackhoeModeType.front) {
                _currentCameraTransform.localRotation = Quaternion.RotateTowards(_currentCameraTransform.localRotation, Quaternion.identity, Time.deltaTime * timeSmooth);
            }

        }

        /// <summary>
        /// Left takes precedence over right. Example: in front mode with the left key held and
        /// RotationLimitLeft at 60, the target is a yaw of -60 degrees.
        /// </summary>
        private Quaternion CalculateTargetRotation() {
            if (backhoe.BackhoeMode == BackhoeLoaderModeComponent.BackhoeModeType.front) {
                if (inputService.GetButton(Input.LookLeftkey)) {
                    return Quaternion.Euler(0, -RotationLimitLeft.Value, 0);
                }
                else if (inputService.GetButton(Input.LookRightKey)) {
                    return Quaternion.Euler(0, RotationLimitRight.Value, 0);
                }
                else {
                    return Quaternion.identity;
                }
            } else {
                // Any mode other than front turns the seat to face backwards, a 180 degree yaw.
                return Quaternion.Euler(0, 180, 0);
            }
        }

        private void DoExcavatorFollowingCameraBehaviour() {
            if (backhoe.BackhoeMode == BackhoeLoaderModeComponent.BackhoeModeType.back) {

                _targetfollower.transform.LookAt(_target);
                Quaternion quatOrientationTarget = Quaternion.Euler(_targetfollower.transform.localRotation.eulerAngles.x, _currentCameraTransform.localRotation.eulerAngles.y, _currentCameraTransform.localRotation.eulerAngles.z);
                _currentCameraTransform.localRotation = Quaternion.RotateTowards(_currentCameraTransform.localRotation, quatOrientationTarget, Time.deltaTime * timeSmooth);
            }
        }
    }
}
