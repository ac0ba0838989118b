/*
 * Sets up and drives the scene's main logic camera. Zenject injects the collaborators through
 * Resolve. InitializeInScene then rejects a duplicate instance, reads the configuration and
 * indexes camera settings and behaviours by type. It waits for the main vehicle to be ready before
 * registering its pivots and creating the driving camera, and only then reports the service ready.
 * A pivot change takes the next pivot from the pivot handler, updates the camera's behaviour data
 * and raises OnCameraPivotChanged. FinalizeInScene clears the indexes and destroys the camera, and
 * most other public methods forward to the main camera, which must exist by then.
 */
using System;
using System.Collections.Generic;
using TellaDor.Configuration;
using TellaDor.Services.AWSCamera;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.ProductService;
using TellaDor.Services.SceneryService;
using TellaDor.Services.VR;
using UnityEngine;
using VehicleDynamics;
using VehicleFactory;
using Zenject;

namespace TellaDor.Services
{
    public class AWSCameraService : MonoBehaviour, IAWSCameraService, ISceneService, IDisposable
    {
        private const string LogTag = "AWSCameraService ";

        protected IConfiguration _configuration;
        protected IVehicleService _vehicleService;
        protected IAWSCameraSystem _cameraSystem;
        protected PivotHandler _pivotHandler;
        /// <summary>
        /// Injected arrays, which InitializeSettingsAndBehaviours indexes by type.
        /// </summary>
        protected LogicCameraSetting[] _drivingCameraSettings;
        protected AbstractCameraBehaviourData[] _cameraBehaviourData;
        private ServiceHelper _serviceHelper;
        private SignalBus _signalBus;

        // Empty until the service is initialized in its scene; a scene whose load stops finalizes it so
        protected Dictionary<CAMERA_BEHAVIOUR, AbstractCameraBehaviourData> behaviourByType = new Dictionary<CAMERA_BEHAVIOUR, AbstractCameraBehaviourData>();
        /// <summary>
        /// Settings keyed by camera type. The vehicle-ready callback reads the DRIVING entry, so
        /// that entry must be configured.
        /// </summary>
        protected Dictionary<LOGIC_CAMERAS, LogicCameraSetting> settingsByType = new Dictionary<LOGIC_CAMERAS, LogicCameraSetting>();
        protected LogicCamera mainCamera;
        protected bool externalCamerasRegistered;

        protected CameraScenerySetting CameraSceneryScenerySetting { get; set; }
        protected LogicCamerasConfigurableSetting LogicCamerasConfigurableSetting { get; set; }

        public virtual event CameraPivotChanged OnCameraPivotChanged;
        public virtual event LogicCameraCreated OnCameraCreated;
        public virtual event ServiceReady OnServiceReady;
        public virtual event ServiceInitializationFailed OnServiceFailed;
        public event Action<bool> OnCeilingChanged;

        public virtual string ServiceName
        {
            get { return typeof(AWSCameraService).ToString(); }
        }

        public bool IsServiceReady { get; protected set; }

        public ILogicCamera MainLogicCamera
        {
            get { return mainCamera; }
        }

        public GameObject MainCamera
        {
            get { return mainCamera ? mainCamera.gameObject : null; }
        }

        [Inject]
        private void Resolve(IConfiguration configuration, IVehicleService vehicleService, IAWSCameraSystem cameraSystem,
            PivotHandler pivotHandler, LogicCameraSetting[] drivingCameraSettings, AbstractCameraBehaviourData[] cameraBehaviourData,
            ServiceHelper serviceHelper, [InjectOptional] SignalBus signalBus)
        {
            // The logic camera tells when its view goes under a roof
            _signalBus = signalBus;
            // The subscription is skipped when no SignalBus is bound, and OnDestroy unsubscribes
            // under the same null check.
            _signalBus?.Subscribe<VehicleEnterInZone>(OnVehicleEnterInZone);
            _configuration = configuration;
            _vehicleService = vehicleService;
            _cameraSystem = cameraSystem;
            _pivotHandler = pivotHandler;
            _drivingCameraSettings = drivingCameraSettings;
            _cameraBehaviourData = cameraBehaviourData;
            _serviceHelper = serviceHelper;
        }

        public void ResolveDependencies(IProductService productService, IVehicleFactoryService vehicleFactoryService,
            IVehicleService vehicleService, IConfiguration configuration, IAWSCameraSystem cameraSystem, PivotHandler pivotHandler,
            IEnvironmentService environmentService, LogicCameraSetting[] drivingCameraSettings,
            AbstractCameraBehaviourData[] cameraBehaviourData, INetworkMessageService networkService, ISceneryService sceneryService,
            IGlobalVRService globalVrService, RenderTexture passengerCamera, ISpecialScreenService specialScreenService,
            IGlobalCameraService globalCameraService)
        {
            // What the cameras use is injected into the trainee's part already (Resolve)
        }

        protected void NetInitialize()
        {
            if (_vehicleService != null)
            {
                // NetFinalize removes this same handler, so the two calls go in pairs.
                _vehicleService.OnRemoteVehicle += AddRemotePivots;
            }
        }

        protected void NetFinalize()
        {
            if (_vehicleService != null)
            {
                _vehicleService.OnRemoteVehicle -= AddRemotePivots;
            }
        }

        private void AddRemotePivots()
        {
            // Remote pivots come from the remote vehicle's graphic model and are kept under
            // REMOTE, apart from the local ones.
            _pivotHandler.AddPivots(_vehicleService.RemoteMotorVehicle.GraphicVehicle, PIVOT_SOURCE.REMOTE);
            externalCamerasRegistered = true;
        }

        protected void CreateExternalCameras()
        {
            // Registers the main vehicle's pivots once the vehicle is ready; unlike
            // InitializeInScene, it creates no camera.
            _vehicleService.SubscribeVehicleReady(() => AddPivots(_vehicleService.MainVehicle.Model3D));
        }

        public virtual void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            // A service whose scene is gone has no cameras to make
            if (!this)
            {
                return;
            }

            // A second instance reports AlreadyExisting and changes no state.
            if (CheckInstance())
            {
                OnServiceFailed?.Invoke(this, ErrorType.SERVICE_NOT_INITIALIZED, ServiceErrorCode.AlreadyExisting, string.Format("Service {0} has been instanced twice", ServiceName));
                return;
            }

            CameraSceneryScenerySetting = _configuration.GetSetting<CameraScenerySetting>();
            LogicCamerasConfigurableSetting = _configuration.GetSetting<LogicCamerasConfigurableSetting>();
            InitializeSettingsAndBehaviours();

            // CamParams is built now from the exercise configuration and captured for the deferred
            // camera creation.
            var camParams = new CamParams(exerciseConfiguration);
            // The callback keeps this call's dictionary. FinalizeInScene clears that same
            // dictionary, so a callback arriving after finalization sees a Count of 0 and does
            // nothing.
            var settings = settingsByType;
            _vehicleService.SubscribeVehicleReady(() =>
            {
                if (!this || settings.Count == 0)
                {
                    return;
                }

                AddPivots(_vehicleService.MainVehicle.Model3D);
                externalCamerasRegistered = true;
                // Reads the current dictionary, which throws KeyNotFoundException when no DRIVING
                // setting was configured.
                CreateDrivingCamera(settingsByType[LOGIC_CAMERAS.DRIVING], camParams);
                // Ready is set only here, after the driving camera exists.
                IsServiceReady = true;
                OnServiceReady?.Invoke(this);
            });
        }

        protected bool CheckInstance()
        {
            return _serviceHelper.CheckInstance(this);
        }

        protected virtual void InitializeSettingsAndBehaviours()
        {
            // A later entry with the same type overwrites an earlier one; the array length only
            // sizes the dictionary.
            behaviourByType = new Dictionary<CAMERA_BEHAVIOUR, AbstractCameraBehaviourData>(_cameraBehaviourData.Length);
            foreach (var cameraBehaviourData in _cameraBehaviourData)
            {
                behaviourByType[cameraBehaviourData.Behaviour] = cameraBehaviourData;
            }

            settingsByType = new Dictionary<LOGIC_CAMERAS, LogicCameraSetting>(_drivingCameraSettings.Length);
            foreach (var logicCameraSetting in _drivingCameraSettings)
            {
                settingsByType[logicCameraSetting.CameraType] = logicCameraSetting;
            }
        }

        public void CreateDrivingCamera(LogicCameraSetting setting, CamParams camParams)
        {
            // The cast throws InvalidCastException if the camera system returns any ILogicCamera
            // that is not a LogicCamera.
            mainCamera = (LogicCamera)_cameraSystem.CreateCamera(setting, camParams);
            // The machine's pieces that hide the driver's view fade while the view is the driver's
            var transparency = mainCamera.GetComponent<CameraTransparencyManager>();
            if (transparency != null)
            {
                transparency.Initialize(this);
            }
            // Moves the new camera to the next local driving pivot before listeners hear
            // OnCameraCreated.
            NextPivot(PIVOT_TYPE.DRIVING);
            OnCameraCreated?.Invoke();
        }

        protected void AddPivots(GameObject root)
        {
            _pivotHandler.AddPivots(root, PIVOT_SOURCE.LOCAL);
        }

        public Pivot NextPivot(PIVOT_TYPE type)
        {
            // A null pivot logs a warning and returns null without touching the camera.
            var pivot = _pivotHandler.NextPivot(PIVOT_SOURCE.LOCAL, type);
            if (pivot == null)
            {
                Debug.LogWarning(LogTag + "No " + type + " pivot to move the camera to");
                return null;
            }

            if (mainCamera != null)
            {
                // HEAD_OUT pivots use the HEAD_OUT behaviour, and every other pivot type uses
                // PARENT with the pivot's object as target.
                var behaviour = type == PIVOT_TYPE.HEAD_OUT ? CAMERA_BEHAVIOUR.HEAD_OUT : CAMERA_BEHAVIOUR.PARENT;
                ChangeBehaviour(mainCamera, behaviour, pivot.gameObject, pivot, type);
                NotifyPivotChanged(mainCamera, pivot, type);
            }

            return pivot;
        }

        public void ChangeBehaviour(CAMERA_BEHAVIOUR behaviour, GameObject target)
        {
            // With no pivot, the type defaults to EXTERNAL and only the behaviour changes; no
            // pivot move happens.
            ChangeBehaviour(mainCamera, behaviour, target);
        }

        protected void ChangeBehaviour(ILogicCamera camera, CAMERA_BEHAVIOUR behaviour, GameObject target, Pivot pivot = null, PIVOT_TYPE type = PIVOT_TYPE.EXTERNAL)
        {
            // An unregistered behaviour logs an error and changes nothing. Before initialization
            // and after finalization every behaviour is unregistered.
            if (!behaviourByType.TryGetValue(behaviour, out var data))
            {
                Debug.LogError(LogTag + "No camera behaviour " + behaviour + " is registered");
                return;
            }

            // The registered data object itself is updated and then handed to the camera system.
            data.Target = target;
            data.Pivot = pivot;
            data.PivotType = type;
            if (pivot != null)
            {
                // The pivot changes before the behaviour does, and only when a pivot is given.
                _cameraSystem.ChangePivot(camera, pivot, type);
            }

            _cameraSystem.ChangeBehaviour(camera, data);
        }

        protected void NotifyPivotChanged(ILogicCamera camera, Pivot pivot, PIVOT_TYPE type)
        {
            OnCameraPivotChanged?.Invoke(camera, pivot, type);
        }

        public virtual void EnableCameras(bool enable)
        {
            // These calls use mainCamera without a null check, so the driving camera must already
            // exist.
            mainCamera.EnableInstancedCameras(enable);
        }

        public virtual void EnableCamerasWithLayer(bool enable, string layer)
        {
            mainCamera.EnableInstancedCamerasWithLayer(enable, layer);
        }

        public void OnBreathalyerLevel(BreathalyzerLevel level)
        {
            mainCamera.ApplyBreathalyerLevel(level);
        }

        public void OnTirednessLevel(TirednessLevel level)
        {
            mainCamera.ApplyTirednessLevel(level);
        }

        public virtual void FinalizeInScene()
        {
            IsServiceReady = false;
            // Clearing also empties the dictionary held by a pending vehicle-ready callback, so
            // that callback creates no camera.
            settingsByType.Clear();
            behaviourByType.Clear();
            if (mainCamera != null)
            {
                // The transparency manager is disposed before its camera object is destroyed.
                mainCamera.GetComponent<CameraTransparencyManager>()?.Dispose();
                Destroy(mainCamera.gameObject);
            }
        }

        private void OnVehicleEnterInZone(VehicleEnterInZone zone)
        {
            // Forwards whether the vehicle is now inside the zone.
            OnCeilingChanged?.Invoke(zone.Inside);
        }

        // The service goes with its scene: another one may take its place
        private void OnDestroy()
        {
            IsServiceReady = false;
            // Uses the same null check as the subscription in Resolve.
            _signalBus?.Unsubscribe<VehicleEnterInZone>(OnVehicleEnterInZone);
        }

        public void OnExerciseEndInScene()
        {
        }

        public virtual void Dispose()
        {
        }
    }
}
