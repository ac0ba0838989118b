/*
 * Drives two logic cameras, a PI camera (the base's main camera) and a PO camera, switching each
 * between external, driving and free views and reporting pivot changes. Initialization reads
 * camera settings from configuration and builds the cameras through the camera system. It then
 * waits for external cameras to register before announcing readiness and aiming both cameras at
 * the remote vehicle. Each view change takes an APPLY_ON_CAMERA value naming PI, PO or both. Pivot
 * lists from the pivot handler carry the PI pivot at index 0 and the PO pivot at index 1. The PO
 * view can be made to mirror whatever mode the PI camera is in.
 */
using TellaDor.Configuration;
using TellaDor.Exceptions;
using TellaDor.Services.AWSCamera;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.ProductService;
using TellaDor.Services.SceneryService;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using VehicleDynamics;
using VehicleFactory;

namespace TellaDor.Services
{
    public class AWSPIPOCameraService : AWSCameraService, IAWSPIPOCameraService
    {
        private const string logTag = "AWSPIPOCameraService";

        private bool _cloneView;
        CamParams camParams;

        /// <summary>
        /// The second camera, created alongside mainCamera in CreateDrivingCamera and driven by the
        /// same switching methods.
        /// </summary>
        protected LogicCamera poCamera;

        /// <summary>
        /// The last non-null target given to ActivateFreeCamera. It is reused when a later call
        /// passes null.
        /// </summary>
        protected GameObject freeCameraTarget;

        [Inject] private TellaDor.SimulatorModes.ISimulatorModes simMode;

        public override string ServiceName { get { return "TellaDor.Services.IAWSPIPOCameraService"; } }

        public Transform PICamera { get { return mainCamera.transform; } }

        public ILogicCamera PILogicCamera { get { return MainLogicCamera; } }

        public Transform POCamera { get { return poCamera.transform; } }

        public ILogicCamera POLogicCamera { get { return poCamera; } }

        /// <summary>
        /// Forwards subscriptions to the base event, unlike the other events here, which are
        /// redeclared on this class.
        /// </summary>
        public override event CameraPivotChanged OnCameraPivotChanged
        {
            add { base.OnCameraPivotChanged += value; }
            remove { base.OnCameraPivotChanged -= value; }
        }
        public override event LogicCameraCreated OnCameraCreated;
        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;
        public event CloneViewChanged OnCloneViewChanged;
        /// <summary>
        /// Set by OnRemoteVehicle. It stays null until external cameras have registered, and
        /// CreateDrivingCamera checks it to decide whether to follow the main vehicle.
        /// </summary>
        GameObject _remoteVehicle;
        PiecesParentDescriptor _remotePiecesParent;

        public bool CloneView
        {
            get { return _cloneView; }
            // Raises OnCloneViewChanged on every assignment, even when the value does not change.
            set
            {
                _cloneView = value;
                OnCloneViewChanged?.Invoke(_cloneView);
            }
        }

        [Inject]
        public void ResolveDependencies(
            IProductService productService
            , [InjectOptional] IVehicleFactoryService vehicleFactoryService
            , [InjectOptional] IVehicleService vehicleService
            , IConfiguration configuration
            , IAWSCameraSystem cameraSystem
            , PivotHandler pivotHandler
            , IEnvironmentService environmentService
            , LogicCameraSetting[] drivingCameraSettings
            , AbstractCameraBehaviourData[] cameraBehaviourData
            , INetworkMessageService networkService
            , [InjectOptional] DebugPIButtons debugpibuttons
            , ISceneryService sceneryService
            , TellaDor.Services.VR.IGlobalVRService globalVrService
    , [InjectOptional] RenderTexture passengerCamera
    , [InjectOptional] ISpecialScreenService specialScreenService
    , [Inject] IGlobalCameraService globalCameraService
            )
        {
            // Every dependency except the optional debug buttons goes to the base. simMode arrives
            // separately through field injection.
            base.ResolveDependencies(productService, vehicleFactoryService, vehicleService, configuration, cameraSystem, pivotHandler, environmentService, drivingCameraSettings, cameraBehaviourData, networkService, sceneryService, globalVrService, passengerCamera, specialScreenService, globalCameraService);

            // The debug buttons are optional. When they are bound, they get a back reference to
            // this service.
            if (debugpibuttons != null)
            {
                debugpibuttons.POCameraService = this;
            }
        }

        public override void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            // A second instance reports failure with codes 19 and 1, then stops before touching
            // any settings.
            if (CheckInstance())
            {
                OnServiceFailed?.Invoke(this, 19, 1,
                    string.Format("Service {0} has been instanced twice", ServiceName));
                return;
            }

            CameraSceneryScenerySetting = _configuration.GetSetting<CameraScenerySetting>();

            LogicCamerasConfigurableSetting = _configuration.GetSetting<LogicCamerasConfigurableSetting>();

            // camParams must exist before CreateCameras, which passes it to every camera the
            // system creates.
            camParams = new CamParams(exerciseConfiguration);

            InitializeSettingsAndBehaviours();

            NetInitialize();

            // Runs after InitializeSettingsAndBehaviours, so configured PI and PO external
            // settings replace any entries already stored under those keys. A null setting leaves
            // the entry as it was.
            if (LogicCamerasConfigurableSetting.PICameraSetting != null)
            {
                settingsByType[LOGIC_CAMERAS.PI_EXTERNAL] = LogicCamerasConfigurableSetting.PICameraSetting;
            }

            if (LogicCamerasConfigurableSetting.POCameraSetting != null)
            {
                settingsByType[LOGIC_CAMERAS.PO_EXTERNAL] = LogicCamerasConfigurableSetting.POCameraSetting;
            }

            CreateCameras();
            // Setting the property raises OnCloneViewChanged with true once the cameras exist.
            CloneView = true;
        }

        void OnRemoteVehicle()
        {
            // The follow target is the descriptor's pieces parent when the remote graphic vehicle
            // has a PiecesParentDescriptor, and otherwise the graphic vehicle itself.
            _remotePiecesParent = _vehicleService.RemoteMotorVehicle.GraphicVehicle.transform.GetComponent<PiecesParentDescriptor>();
            _remoteVehicle = _remotePiecesParent != null ? _remotePiecesParent.piecesParent.gameObject : _vehicleService.RemoteMotorVehicle.GraphicVehicle;
             
            // Each call advances the local driving pivot for one camera and makes that camera
            // smooth-follow the remote vehicle.
            ChangeToLocalDrivingCameraRemoteVehicle(APPLY_ON_CAMERA.PI_CAMERA);
            ChangeToLocalDrivingCameraRemoteVehicle(APPLY_ON_CAMERA.PO_CAMERA);

            
        }



        public void CreateCameras()
        {
            CreateExternalCameras();

            CreateDrivingCamera();

            // Readiness, OnServiceReady and the switch to the remote vehicle all happen in the
            // coroutine. The coroutine only starts when external cameras are not yet registered at
            // this point.
            if (!externalCamerasRegistered)
            {
                StartCoroutine(WaitForRegisteredCameras());
            }
        }

        private IEnumerator WaitForRegisteredCameras()
        {
            // Checks the flag once per frame until the external cameras register.
            yield return new WaitUntil(() => { return externalCamerasRegistered; });
            IsServiceReady = true;
            if (OnServiceReady != null)
            {
                OnServiceReady(this);
            }


            // Runs after readiness is announced, so listeners see the service as ready before the
            // cameras retarget to the remote vehicle.
            OnRemoteVehicle();
        }

        public virtual void CreateDrivingCamera()
        {
            // Both cameras start with the external settings. The casts require the factory to
            // return LogicCamera instances.
            mainCamera = (LogicCamera)_cameraSystem.CreateCamera(settingsByType[LOGIC_CAMERAS.PI_EXTERNAL], camParams);
            poCamera = (LogicCamera)_cameraSystem.CreateCamera(settingsByType[LOGIC_CAMERAS.PO_EXTERNAL], camParams);

            
            // On the first creation _remoteVehicle is still null. Both cameras therefore follow
            // the local main vehicle model, with no pivot, until OnRemoteVehicle retargets them.
            if (_remoteVehicle == null)
            {
                ChangeBehaviour(mainCamera, CAMERA_BEHAVIOUR.SMOOTH_FOLLOW, _vehicleService.MainVehicle.Model3D, null, PIVOT_TYPE.DRIVING);
                ChangeBehaviour(poCamera, CAMERA_BEHAVIOUR.SMOOTH_FOLLOW, _vehicleService.MainVehicle.Model3D, null, PIVOT_TYPE.DRIVING);
            }

            if (OnCameraCreated != null)
            {
                OnCameraCreated();
            }
        }

        public void NextLocalExternalCamera(APPLY_ON_CAMERA applyOnCamera)
        {
            List<Pivot> pivots;
            _pivotHandler.NextPivot(PIVOT_SOURCE.LOCAL, PIVOT_TYPE.EXTERNAL, applyOnCamera, out pivots);

            // The render mode is switched before the behaviour, so the parenting applies under the
            // external setting.
            SetExternalCameraRenderMode(applyOnCamera);
            SetExternalCameraBehaviour(pivots, CAMERA_BEHAVIOUR.PARENT);
        }

        public void NextRemoteExternalCamera(APPLY_ON_CAMERA applyOnCamera)
        {
            List<Pivot> pivots;
            _pivotHandler.NextPivot(PIVOT_SOURCE.REMOTE, PIVOT_TYPE.EXTERNAL, applyOnCamera, out pivots);

            SetExternalCameraRenderMode(applyOnCamera);
            SetExternalCameraBehaviour(pivots, CAMERA_BEHAVIOUR.PARENT);

        }

        public void ChangeRemoteExternalPOToPI()
        {
            // Puts the PO camera on the remote external pivot that the PI camera currently uses,
            // parented to it. The PI camera is left unchanged.
            Pivot pivot = _pivotHandler.GetCurrentPIPivot(PIVOT_SOURCE.REMOTE, PIVOT_TYPE.EXTERNAL);
            SetExternalCameraRenderMode(APPLY_ON_CAMERA.PO_CAMERA);
            ChangeBehaviour(poCamera, CAMERA_BEHAVIOUR.PARENT, pivot.gameObject, pivot, PIVOT_TYPE.EXTERNAL);
            NotifyPivotChanged(poCamera, pivot, PIVOT_TYPE.EXTERNAL);
        }

        public void ChangeLocalExternalPOToPI()
        {
            // Same as the remote version, but reads the PI camera's current pivot among the local
            // external pivots.
            Pivot pivot = _pivotHandler.GetCurrentPIPivot(PIVOT_SOURCE.LOCAL, PIVOT_TYPE.EXTERNAL);
            SetExternalCameraRenderMode(APPLY_ON_CAMERA.PO_CAMERA);
            ChangeBehaviour(poCamera, CAMERA_BEHAVIOUR.PARENT, pivot.gameObject, pivot, PIVOT_TYPE.EXTERNAL);
            NotifyPivotChanged(poCamera, pivot, PIVOT_TYPE.EXTERNAL);
        }

        public void ChangeToRemoteDrivingCamera(APPLY_ON_CAMERA applyOnCamera)
        {
            List<Pivot> pivots;
            _pivotHandler.NextPivot(PIVOT_SOURCE.REMOTE, PIVOT_TYPE.DRIVING, applyOnCamera, out pivots);

            SetExternalCameraRenderMode(applyOnCamera);
            // Remote driving views parent the camera to the pivot, whereas the local driving views
            // below smooth-follow the vehicle model.
            SetExternalCameraBehaviour(pivots, CAMERA_BEHAVIOUR.PARENT, PIVOT_TYPE.DRIVING);
        }

        public virtual void ChangeToLocalDrivingCamera(APPLY_ON_CAMERA applyOnCamera)
        {
            List<Pivot> pivots;
            _pivotHandler.NextPivot(PIVOT_SOURCE.LOCAL, PIVOT_TYPE.DRIVING, applyOnCamera, out pivots);

            SetExternalCameraRenderMode(applyOnCamera);

            // The camera follows the main vehicle model, the driving pivot is passed with the
            // behaviour change, and listeners are told the new pivot.
            if (ApplyOnContains(applyOnCamera, APPLY_ON_CAMERA.PI_CAMERA))
            {
                ChangeBehaviour(mainCamera, CAMERA_BEHAVIOUR.SMOOTH_FOLLOW, _vehicleService.MainVehicle.Model3D, pivots[0], PIVOT_TYPE.DRIVING);
                NotifyPivotChanged(mainCamera, pivots[0], PIVOT_TYPE.DRIVING);
            }

            if (ApplyOnContains(applyOnCamera, APPLY_ON_CAMERA.PO_CAMERA))
            {
                ChangeBehaviour(poCamera, CAMERA_BEHAVIOUR.SMOOTH_FOLLOW, _vehicleService.MainVehicle.Model3D, pivots[1], PIVOT_TYPE.DRIVING);
                NotifyPivotChanged(poCamera, pivots[1], PIVOT_TYPE.DRIVING);
            }
        }

        public virtual void ChangeToLocalDrivingCameraRemoteVehicle(APPLY_ON_CAMERA applyOnCamera)
        {
            List<Pivot> pivots;
            _pivotHandler.NextPivot(PIVOT_SOURCE.LOCAL, PIVOT_TYPE.DRIVING, applyOnCamera, out pivots);

            SetExternalCameraRenderMode(applyOnCamera);

            // Same as ChangeToLocalDrivingCamera, except the follow target is the remote vehicle
            // found by OnRemoteVehicle.
            if (ApplyOnContains(applyOnCamera, APPLY_ON_CAMERA.PI_CAMERA))
            {	
                ChangeBehaviour(mainCamera, CAMERA_BEHAVIOUR.SMOOTH_FOLLOW, _remoteVehicle, pivots[0], PIVOT_TYPE.DRIVING);
                NotifyPivotChanged(mainCamera, pivots[0], PIVOT_TYPE.DRIVING);
            }

            if (ApplyOnContains(applyOnCamera, APPLY_ON_CAMERA.PO_CAMERA))
            {
                ChangeBehaviour(poCamera, CAMERA_BEHAVIOUR.SMOOTH_FOLLOW, _remoteVehicle, pivots[1], PIVOT_TYPE.DRIVING);
                NotifyPivotChanged(poCamera, pivots[1], PIVOT_TYPE.DRIVING);
            }
        }

        public void ActivateFreeCamera(APPLY_ON_CAMERA applyOnCamera, GameObject target)
        {
            SetExternalCameraRenderMode(applyOnCamera);

            // A null target keeps the previous free camera target, which may itself still be null.
            if (target != null)
            {
                freeCameraTarget = target;
            }

            // A camera not named in applyOnCamera has its free input turned off, but its behaviour
            // is left as it was. For example, PI_CAMERA enables input on PI and disables it on PO.
            mainCamera.EnableFreeCameraInputEvents = ApplyOnContains(applyOnCamera, APPLY_ON_CAMERA.PI_CAMERA);
            poCamera.EnableFreeCameraInputEvents = ApplyOnContains(applyOnCamera, APPLY_ON_CAMERA.PO_CAMERA);

            if (mainCamera.EnableFreeCameraInputEvents)
            {
                ChangeBehaviour(mainCamera, CAMERA_BEHAVIOUR.FREE, freeCameraTarget);
                // A free camera has no pivot, so listeners receive null.
                NotifyPivotChanged(mainCamera, null, PIVOT_TYPE.EXTERNAL);
            }

            if (poCamera.EnableFreeCameraInputEvents)
            {
                ChangeBehaviour(poCamera, CAMERA_BEHAVIOUR.FREE, freeCameraTarget);
                NotifyPivotChanged(poCamera, null, PIVOT_TYPE.EXTERNAL);
            }
        }

        private void SetExternalCameraBehaviour(List<Pivot> pivots, CAMERA_BEHAVIOUR behaviour, PIVOT_TYPE type = PIVOT_TYPE.EXTERNAL)
        {
            // A null entry leaves that camera untouched, so a pivot list with only one side filled
            // changes only one camera.
            if (pivots[0] != null)
            {
                ChangeBehaviour(mainCamera, behaviour, pivots[0].gameObject, pivots[0], type);
                NotifyPivotChanged(mainCamera, pivots[0], type);
            }

            if (pivots[1] != null)
            {
                ChangeBehaviour(poCamera, behaviour, pivots[1].gameObject, pivots[1], type);
                NotifyPivotChanged(poCamera, pivots[1], type);
            }
        }

        protected void SetExternalCameraRenderMode(APPLY_ON_CAMERA applyOnCamera)
        {
            if (ApplyOnContains(applyOnCamera, APPLY_ON_CAMERA.PI_CAMERA))
            {
                _cameraSystem.ChangeRenderMode(mainCamera, settingsByType[LOGIC_CAMERAS.PI_EXTERNAL]);
            }

            if (ApplyOnContains(applyOnCamera, APPLY_ON_CAMERA.PO_CAMERA))
            {
                _cameraSystem.ChangeRenderMode(poCamera, settingsByType[LOGIC_CAMERAS.PO_EXTERNAL]);
            }
        }

        /// <summary>
        /// Uses the driving-replay settings rather than the external ones.
        /// </summary>
        protected void SetDrivingCameraRenderMode(APPLY_ON_CAMERA applyOnCamera)
        {
            if (ApplyOnContains(applyOnCamera, APPLY_ON_CAMERA.PI_CAMERA))
            {
                _cameraSystem.ChangeRenderMode(mainCamera, settingsByType[LOGIC_CAMERAS.PI_DRIVING_REPLAY]);
            }

            if (ApplyOnContains(applyOnCamera, APPLY_ON_CAMERA.PO_CAMERA))
            {
                _cameraSystem.ChangeRenderMode(poCamera, settingsByType[LOGIC_CAMERAS.PO_DRIVING_REPLAY]);
            }
        }

        protected bool ApplyOnContains(APPLY_ON_CAMERA val, APPLY_ON_CAMERA contains)
        {
            // BOTH matches either camera. For example, val PO_CAMERA with contains PI_CAMERA gives
            // false, while val BOTH with either gives true.
            return (val == contains) || (val == APPLY_ON_CAMERA.BOTH);
        }

        public override void EnableCameras(bool enable)
        {
            base.EnableCameras(enable);

            // Applies the same enable flag to the PO camera's instanced cameras after the base
            // handling.
            poCamera.EnableInstancedCameras(enable);
        }

        public override void EnableCamerasWithLayer(bool enable, string layer)
        {
            base.EnableCamerasWithLayer(enable, layer);

            poCamera.EnableInstancedCamerasWithLayer(enable, layer);
        }

        public bool IsCurrentPIPivotInLocal()
        {
            // A PI behaviour without a pivot, such as the free camera, counts as neither local nor
            // remote.
            if (PILogicCamera.CurrentBehaviour.Pivot.IsNotNull() == false)
                return false;

            return _pivotHandler.IsPivotInLocal(PILogicCamera.CurrentBehaviour.Pivot);
        }

        public bool IsCurrentPIPivotInRemote()
        {
            if (PILogicCamera.CurrentBehaviour.Pivot.IsNotNull() == false)
                return false;

            return _pivotHandler.IsPivotInRemote(PILogicCamera.CurrentBehaviour.Pivot);
        }

        /// <summary>
        /// Classifies the PI camera's current behaviour, checking free first, then driving, then
        /// external. What counts as driving depends on the simulator mode: SMOOTH_FOLLOW in
        /// instructor mode, PARENT in replay mode, and never in any other mode.
        /// </summary>
        private CAMERA_TYPES CurrentPICameraMode()
        {
            bool isFreeCamera = (PILogicCamera.CurrentBehaviour.Behaviour == CAMERA_BEHAVIOUR.FREE) && (PILogicCamera.CurrentBehaviour.PivotType == PIVOT_TYPE.EXTERNAL);
            bool isDrivingCamera = false;
            if (simMode.IsInstructorMode())
            {
                isDrivingCamera = (PILogicCamera.CurrentBehaviour.PivotType == PIVOT_TYPE.DRIVING) && (PILogicCamera.CurrentBehaviour.Behaviour == CAMERA_BEHAVIOUR.SMOOTH_FOLLOW);
            }
            else if (simMode.IsReplayMode())
            {
                isDrivingCamera = (PILogicCamera.CurrentBehaviour.PivotType == PIVOT_TYPE.DRIVING) && (PILogicCamera.CurrentBehaviour.Behaviour == CAMERA_BEHAVIOUR.PARENT);
            }
            bool isExternalCamera = (PILogicCamera.CurrentBehaviour.PivotType == PIVOT_TYPE.EXTERNAL) && (PILogicCamera.CurrentBehaviour.Behaviour == CAMERA_BEHAVIOUR.PARENT);
            // A state matching none of the three is logged and still reported as EXTERNAL_CAMERA.
            // For example, in replay mode a DRIVING pivot with SMOOTH_FOLLOW matches nothing.
            if ((isFreeCamera == false) && (isDrivingCamera == false) && (isExternalCamera == false))
                Debug.LogError("Not available PI camera mode found");

            if (isFreeCamera == true)
                return CAMERA_TYPES.FREE_CAMERA;
            else if (isDrivingCamera  == true)
                return CAMERA_TYPES.DRIVING_CAMERA;
            else
                return CAMERA_TYPES.EXTERNAL_CAMERA;
        }

        public void ChangePOViewToPI()
        {

            switch (CurrentPICameraMode())
            {
                case CAMERA_TYPES.FREE_CAMERA:
                    // Free mode is reapplied to both cameras, with the remote vehicle as target.
                    ActivateFreeCamera(APPLY_ON_CAMERA.BOTH, _remoteVehicle);
                    break;
                case CAMERA_TYPES.DRIVING_CAMERA:
                    // The PO camera switches to the remote or local driving view depending on
                    // where the PI camera's current pivot belongs.
                    if (IsCurrentPIPivotInRemote())
                        ChangeToRemoteDrivingCamera(APPLY_ON_CAMERA.PO_CAMERA);
                    else
                        ChangeToLocalDrivingCamera(APPLY_ON_CAMERA.PO_CAMERA);
                    break;
                case CAMERA_TYPES.EXTERNAL_CAMERA:
                    // The PO camera is parented to the same pivot the PI camera is on.
                    if (IsCurrentPIPivotInRemote())
                        ChangeRemoteExternalPOToPI();
                    else
                        ChangeLocalExternalPOToPI();

                    break;
                // Scenery and traffic views leave both cameras as they are.
                case CAMERA_TYPES.SCENERY_CAMERA:
                    break;
                case CAMERA_TYPES.TRAFFIC_CAMERA:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Applies the selected view type to the cameras in ac. showStudentCamera picks remote
        /// pivots when true and local ones when false, and the free camera always targets the
        /// remote vehicle.
        /// </summary>
        public void UpdateCameras(CAMERA_TYPES optionSelected, APPLY_ON_CAMERA ac, bool showStudentCamera)
        {
            switch (optionSelected)
            {
                case CAMERA_TYPES.FREE_CAMERA:
                    ActivateFreeCamera(ac, _remoteVehicle);
                    break;
                case CAMERA_TYPES.DRIVING_CAMERA:
                    if (showStudentCamera == true)
                        ChangeToRemoteDrivingCamera(ac);
                    else
                        ChangeToLocalDrivingCamera(ac);
                    break;
                case CAMERA_TYPES.EXTERNAL_CAMERA:
                    if (showStudentCamera == true)
                        NextRemoteExternalCamera(ac);
                    else
                        NextLocalExternalCamera(ac);
                    break;
                case CAMERA_TYPES.SCENERY_CAMERA:
                    break;
                case CAMERA_TYPES.TRAFFIC_CAMERA:
                    break;
                default:
                    break;
            }
        }

        public override void Dispose()
        {
            // Failures in network teardown are logged and not rethrown.
            try
            {
                NetFinalize();

                Debug.Log("AWSPIPOCameraService Camera Service Disposed");
            }
            catch (Exception ex)
            {
                Debug.LogError(logTag + string.Format(" Failed disposing camera service. Exception[{0}]",
                    ex.Message));
            }
        }

        public override void FinalizeInScene()
        {
            // Both maps are set to null after clearing, so any later call that reads
            // settingsByType, such as a render-mode switch, throws NullReferenceException.
            behaviourByType.Clear();
            settingsByType.Clear();

            behaviourByType = null;
            settingsByType = null;

            // Destroy receives the LogicCamera components, and Unity removes a component rather
            // than its GameObject when given one.
            GameObject.Destroy(mainCamera);
            GameObject.Destroy(poCamera);
        }
    }
}
