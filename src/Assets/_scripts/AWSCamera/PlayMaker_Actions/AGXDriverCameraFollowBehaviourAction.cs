/*
 * PlayMaker action that, in each late update, turns the vehicle's camera pivot toward a follow
 * target while the wheel loader's boom value is at or above a threshold, and otherwise turns it
 * back to its starting local rotation. Zenject injection finds the loader component, the follow
 * target and the pivot on the main vehicle. OnEnter reparents the owner and creates a helper
 * object beside the pivot; the helper's LookAt result supplies the follow rotation. Each rotation
 * step is limited to timeSmooth times the frame time, in degrees.
 */
using VehicleDynamics;
using HutongGames.PlayMaker;
using UnityEngine;
using VehicleDynamics.Descriptors.Algoryx;
using Zenject;

namespace TellaDor.Services.AWSCamera
{
    [ActionCategory("JALTALOR Camera Behaviours")]
    public class AGXDriverCameraFollowBehaviourAction : BaseCameraBehaviourAction
    {
        public FsmGameObject Parent;
        public FsmBool ResetLocalPosition;
        public FsmBool ResetLocalRotation;
        /// <summary>
        /// Boom value at or above which the pivot turns toward the target; it is compared directly
        /// with BoomValue.
        /// </summary>
        public float minAngleToFollow = 40.0f;
        /// <summary>
        /// Maximum turn rate in degrees per second in both directions; 1.2 gives about 0.02 degrees
        /// per frame at 60 fps.
        /// </summary>
        public float timeSmooth = 1.2f;

        private Transform _targetToFollow;
        private Transform _targetFollower;
        /// <summary>
        /// Helper object parented beside the pivot; calling LookAt on it yields the local rotation
        /// the pivot eases toward.
        /// </summary>
        private GameObject _targetFollowerAux;
        private IWheelLoaderAGX _loaderReference;
        /// <summary>
        /// Pivot local rotation captured when the helper is first created; it is restored when the
        /// boom drops below the threshold.
        /// </summary>
        private Quaternion _originalRotation;

        public override void OnEnter()
        {
            var go = Fsm.GetOwnerDefaultTarget(this.gameObject);

            if (go != null)
            {
                // The owner is reparented to Parent, or detached when Parent is unset; the reset
                // options then apply in that parent's space.
                go.transform.parent = this.Parent.Value == null ? null : this.Parent.Value.transform;
                if (ResetLocalPosition.Value) { go.transform.localPosition = Vector3.zero; }
                if (ResetLocalRotation.Value) { go.transform.localRotation = Quaternion.identity; }
            }

            // Needs the pivot resolved during injection. The helper and original rotation are set
            // up only once, so later entries keep the rotation captured on the first entry.
            if(_targetFollowerAux == null){
                _targetFollowerAux = new GameObject("TargetFollowerAux");
                _targetFollowerAux.transform.SetParent(_targetFollower.transform.parent);
                TransformUtils.ResetLocalTransform(_targetFollowerAux.transform);

                _originalRotation = _targetFollower.transform.localRotation;
            }

            base.OnEnter();
        }

        public override void OnLateUpdate()
        {
            // The helper shares the pivot's parent, so its local rotation after LookAt can be
            // compared directly with the pivot's local rotation.
            _targetFollowerAux.transform.LookAt(_targetToFollow);

            if (_loaderReference.BoomValue >= this.minAngleToFollow){
                _targetFollower.transform.localRotation = Quaternion.RotateTowards(_targetFollower.transform.localRotation, _targetFollowerAux.transform.localRotation, Time.deltaTime * timeSmooth);
            }
            else{
                // Skips the step once the original rotation has been reached.
                if(_targetFollower.localRotation != _originalRotation)
                    _targetFollower.transform.localRotation = Quaternion.RotateTowards(_targetFollower.transform.localRotation, _originalRotation, Time.deltaTime * timeSmooth);
            }
        }

        [Inject]
        private void Resolve(
            [InjectOptional] IVehicleService vehicleService,
            IContextService context,
            IInputService inputService,
            IAWSCameraService cameraService
            ) {
            
            // Without a vehicle service or main vehicle, nothing is resolved and every cached
            // reference stays null.
            if (vehicleService == null || vehicleService.MainVehicle == null) { return; }
            
            _loaderReference = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IWheelLoaderAGX>();
            // The follow target and the pivot are looked up among the vehicle model's children;
            // either stays null if its descriptor is missing.
            var cameraFollower = vehicleService.MainVehicle.Model3D.GetComponentInChildren<CameraFollowerDescriptor>();

            if (cameraFollower != null) {
                _targetToFollow = cameraFollower.CameraTarget;
            }

            var pivot = vehicleService.MainVehicle.Model3D.GetComponentInChildren<CameraPivotDescritor>();

            if (pivot != null) {
                 var pivotPoint = pivot.GetComponentInChildren<Pivot>();
                if(pivotPoint != null){
                    _targetFollower = pivotPoint.transform;
                }
            }

        }
    }
}
