/*
 * Builds the replay versions of the PI and PO driving cameras once a replayed scene is available.
 * Injection wires up the base service and subscribes to two sources. Spawn events from the
 * game-object creation service mark when a pivot descriptor appears and register objects that hold
 * several pivots. The scene replay service's ready event sets a second flag. InitializeInScene
 * loads the settings, lets the configured ones override the per-type camera settings, and starts a
 * coroutine that polls those flags; it then creates both cameras and raises OnCameraCreated, then
 * OnServiceReady. ChangeToLocalDrivingCamera later re-parents either camera to the next driving
 * pivot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TellaDor.Services.AWSCamera;
using TellaDor.CerberusAWS;
using TellaDor.RetroSpectivaHUD;
using Rewired;
using TellaDor.Corosinc;
using TellaDor.PerformanceAnalysis.Log;
using TellaDor.Performance;
using UnityEngine;
using TellaDor.Configuration;
using VehicleDynamics;
using VehicleFactory;
using VehiclePart.Computer;
using VehiclePart.Part;
using TellaDor.Services.CollectionConfig;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.FunctionalitiesView;
using TellaDor.Services.ProductService;
using TellaDor.Services.SceneryService;
using TellaDor.Services.VR;
using TellaDor.T2D;
using TellaDor.Utils;
using Zenject;
using Object = UnityEngine.Object;
using TellaDor.Util;

namespace TellaDor.Services
{
    public class AWSReplayCameraService : AWSPIPOCameraService
    {
        private const string logTag = "AWSReplayCameraService";

        private IGameObjectCreationService _gameObjectCreationService;

        private ISceneReplayService  replayService;
        /// <summary>
        /// Set by the spawn handler when a spawned object carries a CameraPivotDescritor, and read
        /// by WaitForCamera.
        /// </summary>
        private bool descriptorReady;
        /// <summary>
        /// Set once, when the scene replay service reports ready.
        /// </summary>
        private bool replayReady;

        /// <summary>
        /// Built from the exercise configuration in InitializeInScene and passed to both
        /// CreateCamera calls, so CreateDrivingCamera must not run before InitializeInScene.
        /// </summary>
        private CamParams camParams;

        public override string ServiceName
        {
            get { return typeof (AWSReplayCameraService).ToString(); }
        }

        /// <summary>
        /// Forwards subscriptions to the base event, so pivot changes raised by the base class
        /// reach subscribers of this service.
        /// </summary>
        public override event CameraPivotChanged OnCameraPivotChanged
        {
            add { base.OnCameraPivotChanged += value; }
            remove { base.OnCameraPivotChanged -= value; }
        }

        /// <summary>
        /// These are raised from this class: OnServiceFailed on a repeated initialization, and the
        /// other two at the end of WaitForCamera.
        /// </summary>
        public override event LogicCameraCreated OnCameraCreated;
        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        /// <summary>
        /// Called by Zenject, and optional bindings may arrive null, which is why the debug buttons
        /// are null-checked. Subscribing here, before InitializeInScene starts waiting, means
        /// spawns or replay readiness that happen in between are still recorded.
        /// </summary>
        [Inject]
        public void ResolveDependencies(
            IProductService productService,
            [InjectOptional] IVehicleFactoryService vehicleFactoryService,
            [InjectOptional] IVehicleService vehicleService,
            IConfiguration configuration,
            IAWSCameraSystem cameraSystem,
            PivotHandler pivotHandler,
            IEnvironmentService environmentService,
            LogicCameraSetting[] drivingCameraSettings,
            AbstractCameraBehaviourData[] cameraBehaviourData,
            INetworkMessageService networkService,
            [InjectOptional] DebugPIButtons debugpibuttons,
            IGameObjectCreationService gameObjectCreationService,
            ISceneReplayService sceneReplayService,
            ISceneryService sceneryService,
            IGlobalVRService globalVrService,
            [InjectOptional] RenderTexture passengerCamera,
            [InjectOptional] ISpecialScreenService specialScreenService,
            [Inject] IGlobalCameraService globalCameraService)
        {
            base.ResolveDependencies(productService, vehicleFactoryService, vehicleService, configuration, cameraSystem, pivotHandler,
                environmentService, drivingCameraSettings, cameraBehaviourData, networkService, sceneryService, globalVrService, passengerCamera,specialScreenService, globalCameraService);
            
            if(debugpibuttons!=null)                
                debugpibuttons.POCameraService = this;

            _gameObjectCreationService = gameObjectCreationService;
            _gameObjectCreationService.OnReplayGameObjectSpawn += HandleOnReplayGameObjectGameObjectCreation;
           
            
            replayService = sceneReplayService;
            sceneReplayService.OnServiceReady += HandleOnServiceReady;
        }

        void HandleOnServiceReady(IService service)
        {
            // Unsubscribing inside the handler makes it a one-shot listener, so the flag is set a
            // single time and the replay service drops its reference to this handler.
            service.OnServiceReady -= HandleOnServiceReady;
            replayReady = true;
        }
        public override void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            // A true result aborts with SERVICE_NOT_INITIALIZED and code 1, before any settings
            // are read or the camera coroutine is started.
            if (CheckInstance())
            {
                if (OnServiceFailed != null)
                    OnServiceFailed.Invoke(
                        this,
                        ErrorType.SERVICE_NOT_INITIALIZED,
                        1,
                        string.Format("Service {0} has been instanced twice", ServiceName));
                return;
            }

            //Retrieves the settings
            CameraSceneryScenerySetting = _configuration.GetSetting<CameraScenerySetting>();
            LogicCamerasConfigurableSetting = _configuration.GetSetting<LogicCamerasConfigurableSetting>();
            camParams = new CamParams(exerciseConfiguration);
            // The lookup tables are rebuilt from the injected arrays first, so the configurable
            // settings below overwrite entries of the same camera type rather than being
            // overwritten by them.
            InitializeSettingsAndBehaviours();
            if (LogicCamerasConfigurableSetting.PICameraSetting != null)
                settingsByType[LOGIC_CAMERAS.PI_EXTERNAL] = LogicCamerasConfigurableSetting.PICameraSetting;
            if (LogicCamerasConfigurableSetting.POCameraSetting != null)
                settingsByType[LOGIC_CAMERAS.PO_EXTERNAL] = LogicCamerasConfigurableSetting.POCameraSetting;

            // The two replay entries must exist after this block, either from the injected array
            // or from these settings. CreateDrivingCamera indexes them directly, and a missing key
            // throws KeyNotFoundException.
            if (LogicCamerasConfigurableSetting.PIReplayDrivingCameraSetting != null)
                settingsByType[LOGIC_CAMERAS.PI_DRIVING_REPLAY] = LogicCamerasConfigurableSetting.PIReplayDrivingCameraSetting;
            if (LogicCamerasConfigurableSetting.POReplayDrivingCameraSetting != null)
                settingsByType[LOGIC_CAMERAS.PO_DRIVING_REPLAY] = LogicCamerasConfigurableSetting.POReplayDrivingCameraSetting;
           

            CloneView = true;

            // Camera creation is deferred to the coroutine, so InitializeInScene returns before
            // the cameras exist; consumers have to wait for OnCameraCreated or OnServiceReady.
            StartCoroutine(WaitForCamera());
        }

        /// <summary>
        /// Indexer assignment replaces instead of throwing as Add would, so when two entries share
        /// a behaviour or camera type, the later one wins.
        /// </summary>
        protected override void InitializeSettingsAndBehaviours()
        {
            behaviourByType = new Dictionary<CAMERA_BEHAVIOUR, AbstractCameraBehaviourData>(_cameraBehaviourData.Length);

            for (int i = 0; i < _cameraBehaviourData.Length; i++)
            {
                AbstractCameraBehaviourData cameraBehaviourData = _cameraBehaviourData[i];
                behaviourByType[cameraBehaviourData.Behaviour] = cameraBehaviourData;
            }

            settingsByType = new Dictionary<LOGIC_CAMERAS, LogicCameraSetting>(_drivingCameraSettings.Length);
            for (int i = 0; i < _drivingCameraSettings.Length; i++)
            {
                LogicCameraSetting logicCameraSetting = _drivingCameraSettings[i];
                settingsByType[logicCameraSetting.CameraType] = logicCameraSetting;
            }
        }


        IEnumerator WaitForCamera()
        {
            // Polls every 0.5 seconds and leaves as soon as either flag is true. If one is already
            // set, it proceeds without yielding at all.
            while (!descriptorReady && !replayReady)
            {
                yield return new WaitForSeconds(0.5f);
            }

            // The cameras exist before IsServiceReady is set and before either event fires, so
            // handlers can use mainCamera and poCamera.
            CreateDrivingCamera();

            if (OnCameraCreated != null)
            {
                OnCameraCreated();
            }
            IsServiceReady = true;
            if (OnServiceReady != null)
                OnServiceReady(this);
           
        }

		public override void CreateDrivingCamera()
		{
			mainCamera = _cameraSystem.CreateCamera<LogicCamera>(settingsByType[LOGIC_CAMERAS.PI_DRIVING_REPLAY], camParams);
			poCamera = _cameraSystem.CreateCamera<LogicCamera>(settingsByType[LOGIC_CAMERAS.PO_DRIVING_REPLAY], camParams);

			// A single NextPivot call is shared by both cameras, so PI and PO start parented to
			// the same driving pivot.
			var pivot = NextPivot (PIVOT_TYPE.DRIVING);
			ChangeBehaviour (mainCamera, CAMERA_BEHAVIOUR.PARENT, pivot.gameObject, pivot, PIVOT_TYPE.DRIVING);
			ChangeBehaviour (poCamera, CAMERA_BEHAVIOUR.PARENT, pivot.gameObject, pivot, PIVOT_TYPE.DRIVING);
           
			mainCamera.EnableInstancedCameras (true);
			poCamera.EnableInstancedCameras (true);
		}

		void HandleOnReplayGameObjectGameObjectCreation(GameObject obj)
		{
			// An object carrying a descriptor becomes the free camera target and is not checked
			// for pivots.
			var descriptor = obj.GetComponent<CameraPivotDescritor>();
			if (descriptor != null)
			{
				descriptorReady = true;
				freeCameraTarget = descriptor.gameObject;
				return;
			}
        
			var pivots = obj.GetComponentsInChildren<Pivot>();
      
			// Only hierarchies with at least two Pivot components are registered; an object whose
			// Length is 1 is ignored.
			if (pivots != null && pivots.Length > 1)
			{
				AddPivots(obj);
			}
		}
        public override void ChangeToLocalDrivingCamera(APPLY_ON_CAMERA applyOnCamera)
		{
			// One pivot is taken even when only one camera is affected. When both flags are set,
			// both cameras land on it, after the render mode has been applied.
			var pivot = NextPivot (PIVOT_TYPE.DRIVING);

		    SetDrivingCameraRenderMode(applyOnCamera);
            
			if (ApplyOnContains (applyOnCamera, APPLY_ON_CAMERA.PI_CAMERA)) 
				ChangeBehaviour (mainCamera, CAMERA_BEHAVIOUR.PARENT, pivot.gameObject, pivot, PIVOT_TYPE.DRIVING);

			if (ApplyOnContains (applyOnCamera, APPLY_ON_CAMERA.PO_CAMERA)) 
				ChangeBehaviour (poCamera, CAMERA_BEHAVIOUR.PARENT, pivot.gameObject, pivot, PIVOT_TYPE.DRIVING);
		}
    }






}
