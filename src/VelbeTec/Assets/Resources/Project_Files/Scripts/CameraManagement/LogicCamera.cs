/*
 * Builds and runs a rig of Unity cameras under a child transform named "Cameras". When injected,
 * it creates one layer object per configured layer from three templates (environment, global,
 * passenger) and sets up clip planes, culling, antialiasing, displays and viewports. Camera
 * placement comes either from the vehicle's camera data or from splitting a total field of view
 * evenly across the screens. Camera behaviour changes go through a PlayMaker FSM on the same
 * object: its variables are written first, then an event named after the behaviour is sent.
 * `cameraDictionary`, keyed by layer type, is the shared state read by the per-layer camera
 * properties, render-mode changes and the user-behaviour effect methods, and Enviro and
 * roof-raycast setup wait for the environment service to report ready.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Core.CullingSystem;
using Perception;
using HutongGames.PlayMaker;
using TellaDor.Services.AWSCamera;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.ProductService;
using TellaDor.Services.SceneryService;
using TellaDor.SimulatorModes;
using TellaDor.Vehicles;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using VehicleDynamics;
using Zenject;
using TellaDor.Configuration;
using SimulatorServices;

/**
 * Represents the concept of an AWS camera which will be used for viewing scenery.
 */
namespace TellaDor.Services
{
    /// <summary>
    /// Awake fetches a PlayMakerFSM, a CameraPerceptionController, a Collider and a UserBehavior
    /// from this object, and finds children named "Cameras" and "Canvas". The FSM, the perception
    /// controller and the "Canvas" child are dereferenced right away, so they must be present.
    /// </summary>
    public class LogicCamera : MonoBehaviour, ILogicCamera, IVRLogicCameraExtension
    {
        #region public properties and variables

	    /// <summary>
	    /// Assigned in Awake from the CameraPerceptionController component, and its Init is called
	    /// there before anything else uses it.
	    /// </summary>
	    public global::Perception.ICameraPerceptionController PerceptionController { get; private set; }
        public CameraVehicleData[] configs;
        public Collider CameraCollider { get; private set; }

        /// <summary>
        /// Lazily creates the list, so CreateLayer can Add to it at any time. DestroyLogicCamera
        /// sets it to null, and the next read then yields a fresh empty list. The coroutines read
        /// the backing field `_instancedCameras` directly, so they can see null instead.
        /// </summary>
        private List<GameObject> InstancedCameras
        {
            get
            {
                return _instancedCameras ??
                       (_instancedCameras = new List<GameObject>());
            }

            set { _instancedCameras = value; }
        }

        public GameObject CameraGameObject
        {
            get { return gameObject; }
        }

        public LogicCameraSetting Setting
        {
            get { return _setting; }
        }

        /// <summary>
        /// Builds a new array from the environment list on every read, so a loop such as
        /// UpdateOverrideSettings rebuilds it on each access. The dictionary indexer throws
        /// KeyNotFoundException until InstanceCameras has added the three layer keys.
        /// </summary>
        public Camera[] EnvironmentCameras
        {
            get { return cameraDictionary[LOGIC_CAMERA_LAYER_TYPE.LAYER_ENVIRONMENT].ToArray(); }
        }

        public Camera[] GlobalCameras
        {
            get { return cameraDictionary[LOGIC_CAMERA_LAYER_TYPE.LAYER_GLOBAL].ToArray(); }
        }

        public Camera[] PassengerCameras
        {
            get { return cameraDictionary[LOGIC_CAMERA_LAYER_TYPE.LAYER_PASSENGER].ToArray(); }
        }

        /// <summary>
        /// Holds the result of `behaviour.Copy()`, taken in ChangeBehaviour after the FSM event has
        /// been sent.
        /// </summary>
        public ICameraBehaviourData CurrentBehaviour { get; private set; }

        /// <summary>
        /// Reads and writes the FSM bool "EnableInputs" on every access. `_FSM` is assigned in
        /// Awake, so this cannot be used before Awake has run.
        /// </summary>
        public bool EnableFreeCameraInputEvents
        {
            set { _FSM.FsmVariables.GetFsmBool("EnableInputs").Value = value; }
            get
            {
                return _FSM.FsmVariables.GetFsmBool("EnableInputs").Value;
            }
        }

        /// <summary>
        /// Same pattern as EnableFreeCameraInputEvents, but backed by the FSM bool named by
        /// ENABLE_BEHAVIOURS.
        /// </summary>
        public bool EnableBehaviourUpdates
        {
            set { _FSM.FsmVariables.GetFsmBool(ENABLE_BEHAVIOURS).Value = value; }
            get
            {
                return _FSM.FsmVariables.GetFsmBool(ENABLE_BEHAVIOURS).Value;
            }
        }

        #endregion

        #region Unity functions

        /// <summary>
        /// FSM variable name shared by the getter and setter of EnableBehaviourUpdates.
        /// </summary>
        private const string ENABLE_BEHAVIOURS = "EnableBehaviours";
        private const string LogTag = "LogicCamera";
        /// <summary>
        /// Parent of every "Layer_" object. ConfigureCameras reads `CamerasRoot.GetChild(i)` as the
        /// layer for `CameraLayersWithNumber[i]`, which holds because InstanceCameras creates the
        /// layers in list order.
        /// </summary>
        private Transform CamerasRoot
        {
            get
            {
                return _camerasRoot ??
                       (_camerasRoot = transform.FindChildByName("Cameras"));
            }

            set { _camerasRoot = value; }
        }

        private GameObject CanvasRoot
        {
            get
            {
                return _canvasRoot ??
                       (_canvasRoot = transform.FindChildByName("Canvas").gameObject);
            }

            set { _canvasRoot = value; }
        }

        /// <summary>
        /// Runs before the Zenject Init method, and caches the FSM and the three FSM variables that
        /// ChangeBehaviour writes.
        /// </summary>
        private void Awake()
        {
            _FSM = GetComponent<PlayMakerFSM>();
            // Makes the FSM's actions also receive LateUpdate calls, not only Update.
            _FSM.Fsm.HandleLateUpdate = true;
            _targetVar = _FSM.FsmVariables.GetFsmGameObject("BehaviourTarget");
            _pivotVar = _FSM.FsmVariables.GetFsmGameObject("BehaviourPivot");
            _behaviourDataVar = _FSM.FsmVariables.GetFsmObject("BehaviourData");
            // Both roots are filled eagerly here, so the lazy CamerasRoot and CanvasRoot getters
            // just return the cached values.
            _camerasRoot = transform.FindChildByName("Cameras");
            _canvasRoot =
                    transform.FindChildByName("Canvas").gameObject;
            PerceptionController = GetComponent<global::Perception.CameraPerceptionController>();
            PerceptionController.Init();
 
            CameraCollider = GetComponent<Collider>();
            _userBehavior = GetComponent<UserBehavior>();
        }

        /// <summary>
        /// Zenject injection entry point. It stores the dependencies first, because camera creation
        /// reads them: the templates, the vehicle service, the environment service and the scenery
        /// settings. `setting` is used at once by InstanceCameras and ConfigureCameras.
        /// </summary>
        [Inject]

        void Init(IGlobalCameraService iGlobalCameraService, IVehicleService iVehicleService, IEnvironmentService iEnvironmentService,
            bool IsVR, IContextService iContextService, IConfiguration configuration, ISimulatorModes simulatorModes, [InjectOptional] LogicCameraSetting setting, 
            [Inject(Id = "environmentCameraTemplate")]GameObject environmentCameraTemplate,
            [Inject(Id = "globalCameraTemplate")] GameObject globalCameraTemplate,
            [Inject(Id = "passengerCameraTemplate")] GameObject passengerCameraTemplate,
            [Inject(Id = "CamParams")] CamParams camParams,
            [InjectOptional]RaycastUnderRoof raycastUnderRoof, [InjectOptional] SignalBus signalBus)
        {
            _setting = setting;
            _environmentCameraTemplate = environmentCameraTemplate;
            _globalCameraTemplate = globalCameraTemplate;
            _passengerCameraTemplate = passengerCameraTemplate;
            _signalBus = signalBus;
            globalCameraService = iGlobalCameraService;
            this.vehicleService = iVehicleService;
            environmentService = iEnvironmentService;
            contextService = iContextService;
            _simulatorModes = simulatorModes;
            _cameraScenerySetting = configuration.GetSetting<CameraScenerySetting>();
            _screenNumberSetting = configuration.GetSetting<ScreenNumberSetting>();

            _raycastUnderRoof = raycastUnderRoof;

            EnableVRHudCameras(IsVR);

            // Must run before ConfigureCameras, which walks the children of CamerasRoot that
            // InstanceCameras creates.
            InstanceCameras(setting);

            ConfigureCameras(setting);

            // User-behaviour effects are set up only when CamParams asks for them and the
            // installation is not in Instructor mode. Otherwise every UserBehavior is stripped
            // from the environment cameras. Either way this needs EnvironmentCameras, so it comes
            // after instancing.
            if (camParams.userBehavior && simulatorModes.InstallationMode != TellaDor.SimulatorModes.Mode.Instructor)
            {
                InitUserBehaviorEffects();
            }
            else
            {
                RemoveUserBehavior();
            }

            // `_enviroAdditionalCameras` was filled during InstanceCameras. If the environment
            // service is not ready yet, the handler subscribes and removes itself on its first
            // call, so the Enviro components are added once.
            if (environmentService.IsServiceReady)
            {
                InitializeEnviroCameras();
            }
            else
            {
                environmentService.OnServiceReady += OnEnvironmentServiceServiceReady;
            }

            // Roof raycasting runs only when a RaycastUnderRoof was injected. The direct call
            // passes null because HandleEnvironmentReady does not read its argument.
            if (raycastUnderRoof != null)
            {
            	if (environmentService.IsServiceReady)
            	{
            		HandleEnvironmentReady(null);
            	}
            	else
            	{
            		environmentService.OnServiceReady += HandleEnvironmentReady;
            	}
            }
        }

        /// <summary>
        /// Unsubscribes first so it runs only once per subscription. It then points the raycaster
        /// at this transform with a 2-second interval, listens for results, and starts the
        /// ceiling-raycast enumerator as a coroutine on this component.
        /// </summary>
        void HandleEnvironmentReady(IService service)
        {
	        environmentService.OnServiceReady -= HandleEnvironmentReady;
	        _raycastUnderRoof.CasterTransform = transform;
	        _raycastUnderRoof.RaycastIntervalInSeconds = 2f;
	        _raycastUnderRoof.OnUnderRoof += HandleUnderRoof;
	        _rayCastForCeiling = _raycastUnderRoof.RayCastForCeiling();
	        StartCoroutine(_rayCastForCeiling);
        }

        /// <summary>
        /// Each under-roof result becomes a VehicleEnterInZone signal. When no SignalBus was
        /// injected, the `?.` drops the result.
        /// </summary>
        private void HandleUnderRoof(bool inside)
        {
            _signalBus?.Fire(new VehicleEnterInZone(inside));
        }
        
        /// <summary>
        /// For each collected environment camera, adds the Lite or the standard Enviro
        /// additional-camera component, matching the Enviro version that EnviroSkyMgr reports, and
        /// turns its weather effects off. EnviroSkyMgr.instance must exist by the time this runs.
        /// </summary>
        private void InitializeEnviroCameras()
        {
            foreach (GameObject enviroAdditionalCamera in _enviroAdditionalCameras)
            {
                if(EnviroSkyMgr.instance.currentEnviroSkyVersion.Equals(EnviroSkyMgr.EnviroSkyVersion.LW))
                {
                    enviroAdditionalCamera.AddComponent<EnviroLiteAdditionalCamera>();
                    enviroAdditionalCamera.GetComponent<EnviroLiteAdditionalCamera>().addWeatherEffects = false;
                }
                else
                {
                    enviroAdditionalCamera.AddComponent<EnviroAdditionalCamera>();
                    enviroAdditionalCamera.GetComponent<EnviroAdditionalCamera>().addWeatherEffects = false;
                }
            }
        }

        private void OnEnvironmentServiceServiceReady(IService service)
        {
            environmentService.OnServiceReady -= OnEnvironmentServiceServiceReady;
            InitializeEnviroCameras();
        }

        /// <summary>
        /// Applies per-screen overrides by index: environment camera i uses
        /// `screenConfiguration[i]`. The list therefore needs an entry for each active environment
        /// camera index. Inactive cameras are skipped, so their projection keeps whatever it had.
        /// </summary>
        private void UpdateOverrideSettings(List<LogicCameraSetting.CameraScreenConfiguration>
          screenConfiguration)
        {
            for (int i = 0; i < EnvironmentCameras.Length; i++)
            {
                if (EnvironmentCameras[i].gameObject.activeSelf)
                {
                    if (screenConfiguration[i].overridePosition)
                    {
                        EnvironmentCameras[i].transform.localPosition = screenConfiguration[i]
                          .positionTransform;
                    }

                    if (screenConfiguration[i].overrideRotation)
                    {
                        EnvironmentCameras[i].transform.localRotation = Quaternion.Euler(screenConfiguration[i]
                          .rotation);
                    }

                    if (screenConfiguration[i].overrideFOV)
                    {
                        EnvironmentCameras[i].fieldOfView = screenConfiguration[i].FOV;
                    }
                    if (screenConfiguration[i].overrideAspect)
                    {
                        EnvironmentCameras[i].aspect = screenConfiguration[i].aspect;
                    }

                    if (screenConfiguration[i].overrideFrustum)
                    {
                        // With both offsets at zero, the camera goes back to Unity's default
                        // projection, computed from fieldOfView and aspect.
                        if (screenConfiguration[i].horizontalFrustum == 0 &&
                            screenConfiguration[i].verticalFrustum == 0)
                        {
                            EnvironmentCameras[i].ResetProjectionMatrix();
                        }
                        else
                        {
                            // Once the PostProcessLayer is gone, any later ConfigureAA call on
                            // this camera finds no layer and does nothing.
                            DestroyImmediate(EnvironmentCameras[i].GetComponent<PostProcessLayer>());

                            // Worked example: at 60° vertical FOV and near 0.3, `v =
                            // 2*tan(30°)*0.3 ≈ 0.3464`, and at aspect 16/9 `h ≈ 0.6158`. A
                            // `horizontalFrustum` of 0.1 shifts the near-plane bounds by 0.03,
                            // giving left ≈ -0.2779 and right ≈ 0.3379. The width is unchanged and
                            // the view is offset sideways.
                            float fovY = EnvironmentCameras[i].fieldOfView * Mathf.Deg2Rad;
                            float v = 2.0f * Mathf.Tan(0.5f * fovY) * EnvironmentCameras[i].nearClipPlane;
                            float h = v * EnvironmentCameras[i].aspect;

                            float left = -h / 2.0f + screenConfiguration[i].horizontalFrustum *
                              EnvironmentCameras[i].nearClipPlane;
                            float right = h / 2.0f + screenConfiguration[i].horizontalFrustum *
                              EnvironmentCameras[i].nearClipPlane;
                            float bottom = -v / 2.0f + screenConfiguration[i].verticalFrustum * EnvironmentCameras[i].nearClipPlane;
                            float top = v / 2.0f +
                                        screenConfiguration[i].verticalFrustum * EnvironmentCameras[i].nearClipPlane;

                            // Builds a perspective matrix from the shifted near-plane rectangle
                            // and the camera's own near and far planes. The result replaces the
                            // projection that fieldOfView would give.
                            var nonOffCenterProjection = Matrix4x4.Frustum(left, right, bottom,
                              top, EnvironmentCameras[i].nearClipPlane,
                              EnvironmentCameras[i].farClipPlane);

                            EnvironmentCameras[i].projectionMatrix = nonOffCenterProjection;
                        }
                    }
                }
            }
        }

        #endregion

        #region public functions
        
        /// <summary>
        /// A null behaviour only logs an error. Otherwise the data, target and pivot go into the
        /// FSM variables, and a null target or pivot leaves the previous FSM value in place. The
        /// behaviour must be a UnityEngine.Object, or the cast throws InvalidCastException.
        /// </summary>
        public void ChangeBehaviour(ICameraBehaviourData behaviour)
        {
            if (behaviour == null)
            {
                Debug.LogError(
                        "LogicCamera Camera Behaviour is null. Cannot change camera behaviour");

                return;
            }

            _behaviourDataVar.Value = (UnityEngine.Object)behaviour;
            if (behaviour.Target != null)
            {
                _targetVar.Value = behaviour.Target;
            }

            if (behaviour.Pivot != null)
            {
                _pivotVar.Value =
                        behaviour.Pivot.gameObject;
            }

            // The variables are written before the event is sent, so the state the event enters
            // sees the new values. The FSM needs a transition whose event name equals
            // `behaviour.Behaviour.ToString()`.
            _FSM.SendEvent(behaviour.Behaviour.ToString());
            CurrentBehaviour = behaviour.Copy();
        }

        /// <summary>
        /// Moves this object to the pivot's offsets for the given pivot type, in local space
        /// relative to its current parent.
        /// </summary>
        public void ChangePivot(Pivot pivot, PIVOT_TYPE type)
        {
            PivotTypeIsUsed pivotType = pivot.GetPivotTypeInfo(type);
            transform.localPosition = pivotType.PositionOffset;
            transform.localEulerAngles = pivotType.RotationOffset;
        }

        /**
         * @param setting - the setting for the newly created camera
         */
        public void ChangeRenderMode(LogicCameraSetting setting, Action<ILogicCamera> changeRenderModeCompleteAction)
        {
            // Re-entrancy guard: while a change is running, another call returns at once. The flag
            // is cleared at the end of ConfigureNewCameraSettings.
            if (isCreatingCameras) return;

            isCreatingCameras = true;
            
            ConfigureNewCameraSettings(setting);
        }

        /// <summary>
        /// Reuses the cameras that already exist and never creates new ones. For each layer named
        /// in the setting, it activates the first NumberOfCameras cameras of that layer and
        /// deactivates the rest. It then deactivates every layer the setting does not name, and
        /// reapplies the layout and the overrides. Example: a layer holding 3 cameras with
        /// NumberOfCameras 1 leaves Camera_0 active and reconfigured, and Camera_1 and Camera_2
        /// inactive.
        /// </summary>
        private void ConfigureNewCameraSettings(LogicCameraSetting setting)
        {
	        // Records which of the three layer types the new setting touched, so
	        // DeactivatedCameras can switch off the others.
	        Dictionary<LOGIC_CAMERA_LAYER_TYPE, bool> settedLayer =
			        new Dictionary<LOGIC_CAMERA_LAYER_TYPE, bool>(3)
			        {
				        {LOGIC_CAMERA_LAYER_TYPE.LAYER_ENVIRONMENT, false},
				        {LOGIC_CAMERA_LAYER_TYPE.LAYER_GLOBAL, false},
				        {LOGIC_CAMERA_LAYER_TYPE.LAYER_PASSENGER, false},
			        };

	        for (int i = 0; i < setting.CameraLayersWithNumber.Count; i++)
	        {
		        LogicCameraLayer layer = setting.CameraLayersWithNumber[i].layer;
		        EnableCameras(setting, layer, settedLayer);
	        }

	        DeactivatedCameras(settedLayer);

	        ConfigureCameras(setting);

	        UpdateOverrideSettings(setting.ScreenConfigurations);

	        isCreatingCameras = false;
	        // `_setting` changes only after the reconfiguration, so the Setting property reports
	        // the old setting until then.
	        _setting = setting;
        }

        private void EnableCameras(LogicCameraSetting setting, LogicCameraLayer layer,
          Dictionary<LOGIC_CAMERA_LAYER_TYPE, bool> settedLayer)
        {
            // Uses the setting-wide camera count, not the per-layer `numberOfCameras`. A count
            // above the number of instanced cameras just leaves them all active.
            int numberOfCamToSet = setting.NumberOfCameras;

            List<Camera> cameraList = cameraDictionary[layer.LayerType];
            settedLayer[layer.LayerType] = true;

            for (int i = 0; i < cameraList.Count; i++)
            {
                bool activated = i < numberOfCamToSet;
                cameraList[i].gameObject.SetActive(activated);
                if (activated)
                {
                    ConfigureUnityCameraSetting(layer, cameraList[i].gameObject);
                }
            }
        }

        /// <summary>
        /// Every camera in a layer whose flag stayed false gets its GameObject deactivated.
        /// </summary>
        private void DeactivatedCameras(Dictionary<LOGIC_CAMERA_LAYER_TYPE, bool> settedLayers)
        {
            foreach (KeyValuePair<LOGIC_CAMERA_LAYER_TYPE, bool> pair in settedLayers)
            {
                if (!pair.Value)
                {
                    foreach (Camera cam in cameraDictionary[pair.Key])
                    {
                        cam.gameObject.SetActive(false);
                    }
                }
            }
        }


        /// <summary>
        /// Defers the toggle to a coroutine, because the cameras may not have been instanced yet.
        /// </summary>
        public void EnableInstancedCameras(bool enable)
        {
            StartCoroutine(DelayedEnableCameras(enable));
        }

        /// <summary>
        /// Polls once per end of frame until at least one camera exists, waits one more frame, then
        /// toggles one camera per frame. With 3 cameras, the change is spread over 3 frames.
        /// </summary>
        IEnumerator DelayedEnableCameras(bool enable)
        {
            //Wait until initial configurations are done
            while (_instancedCameras == null || _instancedCameras.Count <= 0)
            {
                yield return new WaitForEndOfFrame();
            }

            yield return new WaitForEndOfFrame();

            //Activate / deactivate instanced cameras
            foreach (var go in _instancedCameras)
            {
                go.SetActive(enable);
                yield return null;
            }
        }
        
        /// <summary>
        /// Toggles only the instanced cameras whose culling mask contains the named layer. This
        /// happens in a single frame, once at least one camera exists.
        /// </summary>
        public void EnableInstancedCamerasWithLayer(bool enable, string layer)
        {
            StartCoroutine(DelayedEnableCamerasWithLayer(enable, layer));
        }
        
        IEnumerator DelayedEnableCamerasWithLayer(bool enable, string layer)
        {
            //Wait until initial configurations are done
            while (_instancedCameras == null || _instancedCameras.Count <= 0)
            {
                yield return new WaitForEndOfFrame();
            }
            
            Debug.Log(">>>>>>>>>>>>>>>>>> ENABLE CAMERAS WITH LAYER: " + layer + " = " + enable.ToString());

            //Activate / deactivate instanced cameras
            foreach (var go in _instancedCameras)
            {
                // A null or empty layer name leaves every camera untouched. Each instanced
                // GameObject must carry a Camera, because its cullingMask is read here.
                if (ObjectUtil.IsNotNull(layer) && (!layer.Equals("")))
                {
                    if (((LayerMask)go.gameObject.GetComponent<Camera>().cullingMask).IsLayerInLayerMask(LayerMask.NameToLayer(layer)))
                    {
                        go.SetActive(enable);
                    }
                }
            }
        }


        /**
        * Destroys all instantiated cameras on this object, to restore the object to default (i.e. one camera).
        */
        private void DestroyLogicCamera()
        {
            // Clearing the flag lets a later InstanceCameras attach an audio listener again. Only
            // OnDestroy calls this method.
            audioListenerHasBeenAdded = false;

            for (int i = 0; i < InstancedCameras.Count; i++)
            {
                Destroy(InstancedCameras[i]);
            }

            InstancedCameras.Clear();
            InstancedCameras = null;
            // After this, `cameraDictionary` is null, so the per-layer camera properties and
            // InstanceCameras cannot be used on this object again.
            cameraDictionary.Clear();
            cameraDictionary = null;

            // Iterates from the last child back to the first: DestroyImmediate in the editor
            // removes a child at once, and that would shift the indexes still to be visited.
            for (int i = CamerasRoot.childCount - 1; i >= 0; i--)
            {
                if (Application.isEditor)
                {
                    DestroyImmediate(CamerasRoot.GetChild(i).gameObject);
                }
                else
                {
                    Destroy(CamerasRoot.GetChild(i).gameObject);
                }
            }
        }

        /// <summary>
        /// Waits until CamerasRoot has no children left, since Destroy outside the editor takes
        /// effect later. It then waits four more frames before instancing and configuring the
        /// cameras. Finally it invokes the callback with this camera and clears the creation guard.
        /// </summary>
        private IEnumerator DelayedInstanceCameras(LogicCameraSetting setting, Action<ILogicCamera> changeRenderModeCompleteAction)
        {
            while (CamerasRoot.childCount > 0)
            {
                yield return new WaitForEndOfFrame();
            }

            for (int i = 0; i < 4; i++)
            {
                yield return null;    
            }

            InstanceCameras(setting);

            ConfigureCameras(setting);

            if (changeRenderModeCompleteAction != null)
            {
                changeRenderModeCompleteAction(this);
            }
            isCreatingCameras = false;
        }

        private IEnumerator DelayedFadeOut()
        {
            yield return new WaitForSeconds(2.0f);
        }

        /// <summary>
        /// `Dictionary.Add` throws ArgumentException if a key already exists, so the three layer
        /// lists can be added only once per dictionary.
        /// </summary>
        private void InstanceCameras(LogicCameraSetting setting)
        {
            if (setting.IncludeAudioSource && !audioListenerHasBeenAdded)
            {
                audioListenerHasBeenAdded = false;
            }
            
            cameraDictionary.Add(LOGIC_CAMERA_LAYER_TYPE.LAYER_ENVIRONMENT, new List<Camera>());
            cameraDictionary.Add(LOGIC_CAMERA_LAYER_TYPE.LAYER_GLOBAL, new List<Camera>());
            cameraDictionary.Add(LOGIC_CAMERA_LAYER_TYPE.LAYER_PASSENGER, new List<Camera>());

            // Stored before CreateLayer runs, because CreateLayer's ConfigureAA call reads
            // `_setting`.
            _setting = setting;

            // Layers are created in list order, which fixes CamerasRoot's child i as the layer for
            // `CameraLayersWithNumber[i]`.
            for (int i = 0; i < setting.CameraLayersWithNumber.Count; i++)
            {
                LogicCameraLayer cameraLayer = setting.CameraLayersWithNumber[i].layer;
                int cameraCount = setting.CameraLayersWithNumber[i].numberOfCameras;

                CreateLayer(null, cameraLayer, cameraCount, setting.IncludeAudioSource,setting.AudioSourcePosition, setting.ScreenConfigurations);
            }
        }

        /// <summary>
        /// Creates a "Layer_&lt;Id&gt;" holder under CamerasRoot. It then instantiates
        /// `numberOfCameras` cameras from the layer type's template, named Camera_0, Camera_1 and
        /// so on, and configures each one in full before registering it.
        /// </summary>
        private void CreateLayer(LogicCameraLayer parentLayer, LogicCameraLayer cameraLayer, int numberOfCameras, bool includeAudioSource, ScreenConfiguration.ScreenPosition audioPosition, List<LogicCameraSetting.CameraScreenConfiguration> screenConfiguration)
        {
            var layer = new GameObject("Layer_" + cameraLayer.Id);
            layer.transform.SetParent(CamerasRoot, false);
            layer.transform.ResetLocalTransform();

            for (int i = 0; i < numberOfCameras; i++)
            {
                GameObject instancedCamera = CreateCameraForLayer(cameraLayer.LayerType, string.Format("Camera_{0}", i),
                  layer.transform);

                InstancedCameras.Add(instancedCamera);

                instancedCamera.SetActive(true);
                
                Camera cam = ConfigureUnityCameraSetting(cameraLayer, instancedCamera);
                
                // Only cameras whose template carries an AdaptativeJitter get it initialised with
                // the vehicle service.
                cam.GetComponent<AdaptativeJitter>()?.Initialize(vehicleService);
                
                if (cameraLayer.FlareLayer)
                {
                    instancedCamera.AddComponent<FlareLayer>();
                }
                
                // At most one camera across all layers gets the listeners: the first whose
                // same-index screen configuration is at `audioPosition`. Example: if
                // `screenConfiguration[1].Location` equals `audioPosition`, Camera_1 of the first
                // layer receives them, and the flag stops every later layer.
                if (!audioListenerHasBeenAdded & includeAudioSource && screenConfiguration.Count > i && screenConfiguration[i].Location == audioPosition)
                {
                    audioListenerHasBeenAdded = true;
                    instancedCamera.AddComponent<AkAudioListener>();
                    instancedCamera.AddComponent<AudioListener>();
                }
                // Cameras beyond the number of screen configurations reuse the first entry. An
                // empty list makes `First()` throw InvalidOperationException.
                var screenConf = screenConfiguration.Count > i? screenConfiguration[i]
                        : screenConfiguration.First();
                ConfigureEnviroSkyCameras(instancedCamera, cameraLayer.LayerType, screenConf);
                ConfigureAA(cam, _setting);
                
                // Registered last, so each layer's list holds fully configured cameras in Camera_i
                // order.
                cameraDictionary[cameraLayer.LayerType].Add(cam);
            }
        }

        /// <summary>
        /// Only environment cameras are handled. A camera on LeftFront or Eyes is tagged
        /// "MainCameraEnviro". Any other screen is queued for an Enviro additional-camera
        /// component, unless the environment service is a DebugEnvironmentService.
        /// </summary>
        private void ConfigureEnviroSkyCameras(GameObject cam, LOGIC_CAMERA_LAYER_TYPE cameraLayer, LogicCameraSetting.CameraScreenConfiguration cameraScreenConfiguration)
        {
            if (!cameraLayer.Equals(LOGIC_CAMERA_LAYER_TYPE.LAYER_ENVIRONMENT))
            {
                return;
            }

            var screenConfigurationLocation = cameraScreenConfiguration.Location;
            if (screenConfigurationLocation == ScreenConfiguration.ScreenPosition.LeftFront ||
                screenConfigurationLocation == ScreenConfiguration.ScreenPosition.Eyes)
            {
                cam.tag = "MainCameraEnviro";
            }
            else
            {
                if (!(environmentService is DebugEnvironmentService))
                {
                    _enviroAdditionalCameras.Add(cam);
                }
            }
        }


        /// <summary>
        /// Copies the layer's culling mask, clear flags and rendering path onto the camera. Cull
        /// distances and the far plane follow the environment's low-visibility state at call time,
        /// so a later change in visibility needs a reconfigure.
        /// </summary>
        private Camera ConfigureUnityCameraSetting(LogicCameraLayer cameraLayer, GameObject instancedCamera)
        {
            Camera cam = instancedCamera.GetComponent<Camera>();
            cam.cullingMask = cameraLayer.LayersToRender.value;

            cam.layerCullDistances = environmentService.IsLowVisibility() ? _cameraScenerySetting.LowVisibilityCullDistances.cullDistances : _cameraScenerySetting.CullDistances.cullDistances;
            cam.nearClipPlane = _cameraScenerySetting.Near;
            if (cameraLayer.LayerType == LOGIC_CAMERA_LAYER_TYPE.LAYER_PASSENGER)
            {
	            // Passenger cameras always get a far plane of 25 units, whatever the scenery
	            // settings say.
	            cam.farClipPlane = 25;
            }
            else
            {
	            cam.farClipPlane = environmentService.IsLowVisibility() ? _cameraScenerySetting.LowVisibilityFar : _cameraScenerySetting.Far;
            }
            cam.clearFlags = cameraLayer.ClearFlags;
            cam.useOcclusionCulling = true;

            cam.renderingPath = cameraLayer.RenderingPath;

            // Solid-colour clears get an opaque black background.
            if (cam.clearFlags == CameraClearFlags.SolidColor)
            {
                cam.backgroundColor = new Color(0, 0, 0, 1);
            }
            
            return cam;
        }

        /// <summary>
        /// Picks the template matching the layer type, then instantiates it with
        /// `worldPositionStays` false, so the template's local transform is kept under the layer
        /// holder.
        /// </summary>
        private GameObject CreateCameraForLayer(LOGIC_CAMERA_LAYER_TYPE layerType, string cameraName,
            Transform parentTransform)
        {
            GameObject instancedCamera = null;
            GameObject template = null;

            switch (layerType)
            {
                case LOGIC_CAMERA_LAYER_TYPE.LAYER_ENVIRONMENT:
                    template = _environmentCameraTemplate;
                    break;
                case LOGIC_CAMERA_LAYER_TYPE.LAYER_GLOBAL:
                    template = _globalCameraTemplate;
                    break;
                case LOGIC_CAMERA_LAYER_TYPE.LAYER_PASSENGER:
                    template = _passengerCameraTemplate;
                    break;
            }

            instancedCamera = Instantiate(template,
                parentTransform, false);

            if (instancedCamera != null)
            {
                instancedCamera.name = cameraName;
            }

            return instancedCamera;
        }

        /// <summary>
        /// Tries vehicle camera data first, but only for non-EXTERNAL camera types, with the
        /// vehicle service ready, CameraData present and simulation mode on. An entry for this
        /// screen number wins. If none exists, the vehicle's general list is used when it is
        /// non-empty. Otherwise the layout is computed from the total field of view.
        /// </summary>
        private void ConfigureCameras(LogicCameraSetting setting)
        {
            if (setting.CameraType != LOGIC_CAMERAS.EXTERNAL && vehicleService.IsServiceReady  && ObjectUtil.IsNotNull(vehicleService.StaticInfo.CameraData) && _simulatorModes.IsSimulationMode())
            {
                if (vehicleService.StaticInfo.CameraData.TryGetValue(_screenNumberSetting.ScreenNumber, out var cameraDatas))
                {
                    ConfigureCameras(setting, cameraDatas);
                    return;
                }

                if (vehicleService.StaticInfo.CameraData.vehicleCameraDatas != null && vehicleService.StaticInfo.CameraData.vehicleCameraDatas.Count > 0)
                {
                    ConfigureCameras(setting, vehicleService.StaticInfo.CameraData);
                    return;
                }
            }

            Rect rect = new Rect(0, 0, 1, 1);
           
            int numberOfCam = setting.NumberOfCameras;

            List<ScreenConfiguration.ScreenPosition> screenPositions = setting.ScreenConfigurations
                    .Select(w => w.Location).ToList();

            // Worked example: FieldOfView 180 across 3 cameras gives a 60° slice each. If
            // FullWidth is 3 and FullHeight is 0.5625, focalLength = 3/3/2/tan(30°) ≈ 0.866. That
            // gives newFOV = 2*atan(0.5625/2/0.866) ≈ 36°, the vertical FOV that fits a 60°
            // horizontal slice on that screen shape.
            float fieldOfView = setting.FieldOfView / numberOfCam;
            float fieldOfViewInRadians = fieldOfView * Mathf.PI / 180.0f;
            float focalLength = Mathf.Abs(globalCameraService.FullWidth(screenPositions) * rect.width / numberOfCam / 2.0f / Mathf.Tan(fieldOfViewInRadians / 2.0f));
            float newFOV = 2.0f * Mathf.Atan(globalCameraService.FullHeight(screenPositions) / 2.0f / focalLength);
            float newFOVinDegrees = 180.0f * newFOV / Mathf.PI;

            // The mirror layout applies only to EXTERNAL cameras with exactly 3 screens. It uses
            // the slice angle directly as fieldOfView and yaws the cameras at -62°, 0° and 62°.
            bool hasMirror = setting.CameraType == LOGIC_CAMERAS.EXTERNAL && setting.NumberOfCameras == 3;

            float horizontalRotation = hasMirror? 62 : 0;
            float horizontaRotationOnMirrored = -62;
            float horizontaOffsetOnMirroredRect = rect.width / setting.NumberOfCameras;

            // Maps each CamerasRoot child index to the same setting index.
            Dictionary<int,int> correctionMap = BuildLayerChildToSettingDictionary(setting);

            for (int i = 0; i < setting.CameraLayersWithNumber.Count ; i++)
            {
                // Children named with "RenderCamera" are dropped from the list, so they are not
                // laid out here.
                Camera[] cameraArr = CamerasRoot.GetChild(i).gameObject.GetComponentsInChildren<Camera>();
                
                if(cameraArr.Length == 0) continue;

                List<Camera> cameraList = cameraArr.ToList();
                foreach (var cam in cameraArr)
                {
                    if (cam.gameObject.name.Contains("RenderCamera"))
                    {
                        cameraList.Remove(cam);
                    }
                }

                // Starts half a slice before the left edge and adds one slice before each use. For
                // 180° over 3 cameras, the start is -120, and the cameras yaw at -60, 0 and 60:
                // the centres of three 60° slices spanning -90 to 90.
                float horizontalRot = -setting.FieldOfView / 2 - fieldOfView / 2;
                float offselValue = rect.x;
                var config = setting.CameraLayersWithNumber[correctionMap[i]];
                for (int j = 0; j < cameraList.Count; j++)
                {
                    horizontalRot += fieldOfView;
                    
                    var cam = cameraList[j];
                    
                    
                    if (setting.CameraType != LOGIC_CAMERAS.OTHER)
                    {
                        // With more than one culling distance configured, camera j uses entry j.
                        // Otherwise every camera shares the first entry.
                        AddCulling(cam, _cameraScenerySetting.DistancesToUse.Count > 1 ? _cameraScenerySetting.DistancesToUse[j] : _cameraScenerySetting.DistancesToUse[0]);
                    }
                    
                    cam.fieldOfView = hasMirror ? fieldOfView : newFOVinDegrees;
                    // Depth rises by layer: Unity renders higher-depth cameras later, so later
                    // layers draw over earlier ones.
                    cam.depth = i + 1;

                    // Display and viewport come from the global camera service for this camera's
                    // screen position, resolved by GetPosition.
                    globalCameraService.SetDisplay(cam, GetPosition(setting, config, j));
                    globalCameraService.SetViewportRect(cam, GetPosition(setting, config, j),setting.IsGlobalViewport);
                    if (!string.IsNullOrEmpty(config.tag))
                    {
                        cam.tag = config.tag;
                    }
                    
                    cam.transform.localRotation = Quaternion.Euler(new Vector3(0, hasMirror? horizontaRotationOnMirrored : horizontalRot, 0));

                    offselValue += horizontaOffsetOnMirroredRect;
                    horizontaRotationOnMirrored += horizontalRotation;
                }
                
            }

            // Per-screen overrides are applied last, so they win over the computed FOV and
            // rotation.
            UpdateOverrideSettings(setting.ScreenConfigurations);
        }

        /// <summary>
        /// A layer's own position overrides take priority: index j uses entry j, or the first entry
        /// when j is out of range. Example: overrides [X] at camera index 2 yields X. Without
        /// overrides, it uses the screen configuration at that index, falling back to the first
        /// one.
        /// </summary>
        private static ScreenConfiguration.ScreenPosition GetPosition(LogicCameraSetting setting,LogicCameraSetting.CameraLayerNumberCameras layerConfig, int cameraIndex)
        {
            if (layerConfig.positionsToOverride.Any())
            {
                return layerConfig.positionsToOverride.Count > cameraIndex
                        ? layerConfig.positionsToOverride[cameraIndex]
                        : new List<ScreenConfiguration.ScreenPosition>(layerConfig.positionsToOverride)
                                .First();
            }
            return setting.ScreenConfigurations.Count > cameraIndex
                    ? setting.ScreenConfigurations[cameraIndex].Location
                    : new List<LogicCameraSetting.CameraScreenConfiguration>(setting.ScreenConfigurations).First()
                            .Location;
        }

        /// <summary>
        /// GetOrAddComponent reuses an existing CullingCamera, so repeated configuration does not
        /// stack components. The mode is set to Scriptable so the assigned distance asset is the
        /// one used.
        /// </summary>
        private void AddCulling(Camera camera, CullingDistance distanceToUse)
        {
            var logicCamera = camera.gameObject.GetOrAddComponent<CullingCamera>();
            logicCamera.cullingDistanceScriptable = distanceToUse;
            logicCamera.overrideMode = CullingCamera.OverrideDistance.Scriptable;
        }
        
        /// <summary>
        /// Camera j takes the CameraData whose index equals j, and `First` throws if none matches.
        /// Position, rotation and FOV come from that data. Unlike the computed layout, RenderCamera
        /// children are not filtered out. Position overrides are indexed by j with no fallback, so
        /// they need an entry per camera.
        /// </summary>
        private void ConfigureCameras(LogicCameraSetting setting, List<CameraData> cameraData)
        {
            Dictionary<int, int> correctionMap = BuildLayerChildToSettingDictionary(setting);

            for (int i = 0; i < setting.CameraLayersWithNumber.Count; i++)
            {
                Camera[] cameraArr = CamerasRoot.GetChild(i).gameObject.GetComponentsInChildren<Camera>();
                var config = setting.CameraLayersWithNumber[correctionMap[i]];
                for (int j = 0; j < cameraArr.Length; j++)
                {
                    var cam = cameraArr[j];
                    
                    if (setting.CameraType != LOGIC_CAMERAS.OTHER)
                    {
                        AddCulling(cam, _cameraScenerySetting.DistancesToUse.Count > 1 ? _cameraScenerySetting.DistancesToUse[j] : _cameraScenerySetting.DistancesToUse[0]);
                    }
                    
                    CameraData cameraDatas = cameraData.First((data) => data.index == j);

                    cam.fieldOfView = cameraDatas.fieldOfView;
                    cam.depth = i + 1;

                    cam.transform.localPosition = cameraDatas.position;
                    cam.transform.localRotation = Quaternion.Euler(cameraDatas.orientation);
                    
                    globalCameraService.SetDisplay(cam, config.positionsToOverride.Any() ? config.positionsToOverride[j] : setting.ScreenConfigurations[j].Location);
                    globalCameraService.SetViewportRect(cam, config.positionsToOverride.Any()? config.positionsToOverride[j] : setting.ScreenConfigurations[j].Location ,false);
                    if (!string.IsNullOrEmpty(config.tag))
                    {
                        cam.tag = config.tag;
                    }

                    // Same near-plane shift as in UpdateOverrideSettings, but taken from the
                    // camera data. Zero offsets restore the default projection.
                    if (cameraDatas.overrideFrustum)
                    {
                        if (cameraDatas.horizontalFrustum == 0 &&
                            cameraDatas.verticalFrustum == 0)
                        {
                            cam.ResetProjectionMatrix();
                        }
                        else
                        {
                            DestroyImmediate(cam.GetComponent<PostProcessLayer>());

                            float fovY = cam.fieldOfView * Mathf.Deg2Rad;
                            float v = 2.0f * Mathf.Tan(0.5f * fovY) *
                                      cam.nearClipPlane;
                            float h = v * cam.aspect;

                            float left = -h / 2.0f +
                                         cameraDatas.horizontalFrustum *
                                         cam.nearClipPlane;
                            float right = h / 2.0f +
                                          cameraDatas.horizontalFrustum *
                                          cam.nearClipPlane;
                            float bottom = -v / 2.0f +
                                           cameraDatas.verticalFrustum * cam.nearClipPlane;
                            float top = v / 2.0f +
                                        cameraDatas.verticalFrustum *
                                        cam.nearClipPlane;

                            var nonOffCenterProjection = Matrix4x4.Frustum(left,
                              right, bottom,
                              top, cam.nearClipPlane,
                              cam.farClipPlane);

                            cam.projectionMatrix = nonOffCenterProjection;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Variant for CameraVehicleData. Each camera takes `GetData(j)` and gets FOV, position,
        /// rotation, display and tag, but no frustum offsets.
        /// </summary>
        [Obsolete]
        private void ConfigureCameras(LogicCameraSetting setting, CameraVehicleData cameraData)
        {
	        
            Dictionary<int,int> correctionMap = BuildLayerChildToSettingDictionary(setting);

            for (int i = 0; i < setting.CameraLayersWithNumber.Count; i++)
            {
                Camera[] cameraArr = CamerasRoot.GetChild(i).gameObject.GetComponentsInChildren<Camera>();
                var config = setting.CameraLayersWithNumber[correctionMap[i]];
                for (int j = 0; j < cameraArr.Length; j++)
                {
                    var cam = cameraArr[j];
                    
                    
                    if (setting.CameraType != LOGIC_CAMERAS.OTHER)
                    {
                        AddCulling(cam, _cameraScenerySetting.DistancesToUse.Count > 1 ? _cameraScenerySetting.DistancesToUse[j] : _cameraScenerySetting.DistancesToUse[0]);
                    }

                    CameraData cameraDatas = cameraData.GetData(j);

                    cam.fieldOfView = cameraDatas.fieldOfView;
                    cam.depth = i + 1;

                    cam.transform.localPosition = cameraDatas.position;
                    cam.transform.localRotation = Quaternion.Euler(cameraDatas.orientation);

                    globalCameraService.SetDisplay(cam, config.positionsToOverride.Any() ? config.positionsToOverride[j] : setting.ScreenConfigurations[j].Location);
                    globalCameraService.SetViewportRect(cam, config.positionsToOverride.Any()? config.positionsToOverride[j] : setting.ScreenConfigurations[j].Location ,false);
                    if (!string.IsNullOrEmpty(config.tag))
                    {
                        cam.tag = config.tag;
                    }
                }

            }
        }

        /// <summary>
        /// Does nothing when the template has no PostProcessLayer. Otherwise it copies the
        /// antialiasing mode, plus that mode's own parameters for the TAA, FXAA and SMAA modes. Any
        /// other mode only sets the mode itself.
        /// </summary>
        private void ConfigureAA(Camera cam, LogicCameraSetting setting)
        {
            var postProcessLayer = cam.GetComponent<PostProcessLayer>();
            if (postProcessLayer != null)
            {
                postProcessLayer.antialiasingMode = setting.AntialiasingConfig.antiAliasingMode;
                switch (setting.AntialiasingConfig.antiAliasingMode)
                {
                         
                    case (PostProcessLayer.Antialiasing.TemporalAntialiasing):
                        postProcessLayer.temporalAntialiasing.jitterSpread =
                                setting.AntialiasingConfig.TemporalAntialiasing.jitterSpread;
                        postProcessLayer.temporalAntialiasing.sharpness =
                                setting.AntialiasingConfig.TemporalAntialiasing.sharpness;
                        postProcessLayer.temporalAntialiasing.motionBlending =
                                setting.AntialiasingConfig.TemporalAntialiasing.motionBlending;
                        postProcessLayer.temporalAntialiasing.stationaryBlending =
                                setting.AntialiasingConfig.TemporalAntialiasing.stationaryBlending;
                        break;
                    case PostProcessLayer.Antialiasing.FastApproximateAntialiasing:
                        postProcessLayer.fastApproximateAntialiasing.fastMode =
                                setting.AntialiasingConfig.FastApproximateAntialiasing.fastMode;
                        postProcessLayer.fastApproximateAntialiasing.keepAlpha =
                                setting.AntialiasingConfig.FastApproximateAntialiasing.keepAlpha;
                        break;
                    case PostProcessLayer.Antialiasing.SubpixelMorphologicalAntialiasing:
                        postProcessLayer.subpixelMorphologicalAntialiasing.quality =
                                setting.AntialiasingConfig.SubpixelMorphologicalAntialiasing.quality;
                        break;
                }

                postProcessLayer.finalBlitToCameraTarget = false;
            }
        }

        /// <summary>
        /// Tears down every instanced camera and the CamerasRoot children when this component is
        /// destroyed.
        /// </summary>
        private void OnDestroy()
        {
            DestroyLogicCamera();
        }
        
        /// <summary>
        /// Produces an identity map. For 3 layers, it returns {0:0, 1:1, 2:2}, so child i is always
        /// read with setting entry i.
        /// </summary>
        private Dictionary<int,int> BuildLayerChildToSettingDictionary(LogicCameraSetting setting)
        {
            Dictionary<int,int> dictionary = new Dictionary<int, int>();
            int currentValue = -1;
            for (int i = 0; i < setting.CameraLayersWithNumber.Count; i++)
            {
                dictionary.Add(++currentValue , i);    
            }

            return dictionary;
        }
        
        #endregion

        #region Private properties and variables

        /// <summary>
        /// One list per layer type, each in Camera_i creation order. Every list is filled by
        /// CreateLayer and emptied by DestroyLogicCamera.
        /// </summary>
        private Dictionary<LOGIC_CAMERA_LAYER_TYPE, List<Camera>> cameraDictionary =
          new Dictionary<LOGIC_CAMERA_LAYER_TYPE, List<Camera>>(4);

        private GameObject _environmentCameraTemplate;
        private GameObject _globalCameraTemplate;
        private GameObject _passengerCameraTemplate;

        private IGlobalCameraService globalCameraService;
        
        [InjectOptional]
        private IAWSCameraService cameraService;
        
        private IVehicleService vehicleService;
        private IEnvironmentService environmentService;
        private IContextService contextService;
        private ISceneryService _sceneryService;
        private ISimulatorModes _simulatorModes;
        private Collider cameraCollider;
        
        private UserBehavior _userBehavior;

        private List<GameObject> _instancedCameras;

        private LogicCameraSetting _setting;

        private PlayMakerFSM _FSM;

        private FsmGameObject _targetVar;
        private FsmGameObject _pivotVar;
        private FsmObject _behaviourDataVar;

        /// <summary>
        /// Ensures only one camera in the rig carries the AkAudioListener and AudioListener pair.
        /// </summary>
        private bool audioListenerHasBeenAdded;

        private Transform _camerasRoot;
        private GameObject _canvasRoot;
        /// <summary>
        /// Set while a render-mode change is in progress. Both ChangeRenderMode and
        /// DelayedInstanceCameras clear it when they finish.
        /// </summary>
        private bool isCreatingCameras;
        private CameraScenerySetting _cameraScenerySetting;
        private ScreenNumberSetting _screenNumberSetting;
        private IConfiguration _configuration;
        /// <summary>
        /// Filled by ConfigureEnviroSkyCameras with the environment cameras that are not on
        /// LeftFront or Eyes, then read by InitializeEnviroCameras.
        /// </summary>
        private List<GameObject> _enviroAdditionalCameras = new List<GameObject>();

        /// <summary>
        /// Assigned in the inspector. EnableVRHudCameras enables it only when running in VR.
        /// </summary>
        [SerializeField]
        private Camera _VRHudCameraForBothEyes;

        private RaycastUnderRoof _raycastUnderRoof;
        private IEnumerator _rayCastForCeiling;
        private SignalBus _signalBus;
        
        [SerializeField]
        public Camera VRHudCamera { get { return _VRHudCameraForBothEyes; } }
        /// <summary>
        /// Returns the first child of the VR HUD camera. Unity's object truth test returns null
        /// when no camera is assigned or it has been destroyed.
        /// </summary>
        public Transform HudPivot { get { return _VRHudCameraForBothEyes ? _VRHudCameraForBothEyes.transform.GetChild(0) : null; } }

        private int ScreenWidth { get { return Screen.width; } }

        #endregion

        #region Private functions

        /// <summary>
        /// Each component is disabled first: Destroy takes effect later in the frame, and disabling
        /// stops it from running in the meantime.
        /// </summary>
        private void RemoveUserBehavior()
        {
            foreach (Camera cam in EnvironmentCameras)
            {
                if (ObjectUtil.IsNotNull(cam.GetComponent<UserBehavior>()))
                {
                    cam.GetComponent<UserBehavior>().enabled = false;
                    Destroy(cam.GetComponent<UserBehavior>());
                }
            }
        }


        /// <summary>
        /// Forwards the level to the UserBehavior on every environment camera. Cameras without that
        /// component are skipped.
        /// </summary>
        public void ApplyBreathalyerLevel(BreathalyzerLevel level)
        {
            foreach (var cam in EnvironmentCameras)
            {
                if (ObjectUtil.IsNotNull(cam.GetComponent<UserBehavior>()))
                    cam.GetComponent<UserBehavior>().ApplyBreathalyerLevel(level);
            }
        }

        /// <summary>
        /// Same forwarding as ApplyBreathalyerLevel, with a step to the next level instead of a
        /// fixed level.
        /// </summary>
        public void ApplyNextBreathalyerLevel(bool nextLevel)
        {
            foreach (var cam in EnvironmentCameras)
            {
                if (ObjectUtil.IsNotNull(cam.GetComponent<UserBehavior>()))
                    cam.GetComponent<UserBehavior>().ApplyNextBreathalyerLevel(nextLevel);
            }
        }

        /// <summary>
        /// Forwards the tiredness level to each environment camera that has a UserBehavior, passing
        /// true as the second argument.
        /// </summary>
        public void ApplyTirednessLevel(TirednessLevel level)
        {
            foreach (var cam in EnvironmentCameras)
            {
                if (ObjectUtil.IsNotNull(cam.GetComponent<UserBehavior>()))
                    cam.GetComponent<UserBehavior>().ApplyTirednessLevel(level,true);
            }
        }

        /// <summary>
        /// Steps each environment camera's UserBehavior to the next tiredness level, skipping
        /// cameras without one.
        /// </summary>
        public void ApplyNextTirednessLevel(bool nextLevel)
        {
            foreach (var cam in EnvironmentCameras)
            {
                if (ObjectUtil.IsNotNull(cam.GetComponent<UserBehavior>()))
                    cam.GetComponent<UserBehavior>().ApplyNextTirednessLevel(nextLevel);
            }
        }

        /// <summary>
        /// Enables each environment camera's UserBehavior and initialises it with the context
        /// service. Init calls this only after the cameras exist.
        /// </summary>
        private void InitUserBehaviorEffects()
        {
            foreach (var cam in EnvironmentCameras)
            {
                if (ObjectUtil.IsNotNull(cam.GetComponent<UserBehavior>()))
                {
                    cam.GetComponent<UserBehavior>().enabled = true;
                    cam.GetComponent<UserBehavior>().Init(contextService, true);
                }
            }
        }

        public override string ToString()
        {
            return "LogicCamera [" + name + "]";
        }

        #endregion

        /// <summary>
        /// With no HUD camera assigned, nothing happens. Otherwise the HUD camera's enabled state
        /// follows the VR flag.
        /// </summary>
        private void EnableVRHudCameras(bool IsVR)
        {
            if (_VRHudCameraForBothEyes != null)
                _VRHudCameraForBothEyes.enabled = IsVR;
        }
    }
}
