/*
 * Configures the Vegetation Studio vegetation systems for the current scene. InitializeInScene
 * registers the environment cameras, hands the sun light and wind zone to the vegetation systems,
 * and installs the baked storage package for the localized vegetation type. It also follows
 * environment configuration changes so that snow weather drives the snow amount on vegetation
 * materials. Every path except a duplicate instance ends in FinalizeInitialization, including
 * scenes without a VegetationStudioManager and VR runs. Density and distance are applied only when
 * UpdateVegetation is called. FinalizeInScene reverses the camera registration and the event
 * subscriptions.
 */
using System.Collections.Generic;
using AwesomeTechnologies.Vegetation.PersistentStorage;
using AwesomeTechnologies.VegetationStudio;
using AwesomeTechnologies.VegetationSystem;
using TellaDor;
using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using static TellaDor.Services.EnvironmentService.EnvironmentParams;
using TellaDor.Services.SceneryService;
using TellaDor.Services.VR;
using TellaDor.SimulatorModes;
using Zenject;
using UnityEngine;
using static TellaDor.Services.SceneryService.VegetationSetting;

public class VegetationService : MonoService, IVegetationService
{
    [Inject] private IEnvironmentService _environmentService;
    [Inject] private IAWSCameraService _cameraService;
    [InjectOptional] private IAWSPIPOCameraService _pipoCameraService;
    [Inject] private IConfiguration _configuration;
    [Inject] private IDataBusService _dataBusService;
    [Inject] private ISimulatorModes _simMode;
    [Inject] private IGlobalVRService _globalVrService;
    [Inject] private IRearviewService _rearviewService;
    [Inject] private ILocalizationService _localizationService;

    /// <summary>
    /// Tag looked up in VR mode to find the vegetation group objects, which are then destroyed.
    /// </summary>
    private const string Vegetation_GRP = "Vegetation_GRP";

    private TVegetation vegetationBase;
    private PersistentVegetationStorage bakedVegetationHolder;

    private VegetationDensity _vegetationDensity;
    private VegetationDistance _vegetationDistance;
    private VegetationDistance _vegetationlowVisibilityDistance;
    private DataBusObject dataBusObject;
    private bool fullBeamLightsEnabled;
    /// <summary>
    /// Reused lookup key into the configured snow table; its Intensity is overwritten before every
    /// lookup, so the initial NONE only matters until the first snow configuration.
    /// </summary>
    private VegetationKey key = new VegetationKey(TIntensity.NONE);

    /// <summary>
    /// Stays null in VR runs and when no manager exists, which makes OnEnvConfiguration return
    /// early.
    /// </summary>
    private List<VegetationSystemPro> _vegetationSystemList;

    private VegetationSetting _vegetationSetting;
    /// <summary>
    /// Remembers whether snow is currently applied, so a non-snow configuration resets the snow
    /// amount to 0 only once after a snow period.
    /// </summary>
    private bool _snowEnabled;

    public override event ServiceReady OnServiceReady;
    public override event ServiceInitializationFailed OnServiceFailed;

    public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
    {
        if (CheckInstance())
        {
            // A duplicate fails without calling FinalizeInitialization, so this instance never
            // reports ready.
            OnServiceFailed?.Invoke(this, ServiceID.Vegetation, ServiceErrorCode.AlreadyExisting, string.Format("Service {0} has been instanced twice", ServiceName));
            return;
        }

        if (VegetationStudioManager.Instance == null)
        {
            FinalizeInitialization();
            return;
        }

        // In VR every object tagged Vegetation_GRP is destroyed at once and the service reports
        // ready without caching the system list.
        if (_globalVrService.IsVR())
        {
            GameObject[] grps = GameObject.FindGameObjectsWithTag(Vegetation_GRP);
            foreach (var go in grps)
                DestroyImmediate(go);
            FinalizeInitialization();
            return;
        }

        _vegetationSystemList = VegetationStudioManager.Instance.VegetationSystemList;
       
        _vegetationSetting = _configuration.GetSetting<VegetationSetting>();

        // The handler is subscribed before the readiness check. If the environment service is
        // already ready, the current configuration is applied directly. Otherwise a one-shot ready
        // handler applies it later.
        _environmentService.OnEnvConfiguration += OnEnvConfiguration;
        if (_environmentService.IsServiceReady)
        {
            OnEnvConfiguration(_environmentService.EnvironmentConfig);
        }
        else
        {
            _environmentService.OnServiceReady += OnEnvironmentServiceReady;
        }


        AddEnvironmentCameras();
        // Enviro is optional: the sun light and wind zone are assigned only when its manager
        // exists.
        if (EnviroSkyMgr.instance)
        {
            VegetationStudioManager.SetSunDirectionalLight(EnviroSkyMgr.instance.Components.DirectLight.GetComponent<Light>());
            SetWindZone();
        }
       
        SubscribeToLights();
        // Needs _vegetationSetting, which is assigned above, so it must stay after that line.
        SetPersistentVegetationStoragePackage();

        FinalizeInitialization();
    }

    /// <summary>
    /// Looks up the package for the localized vegetation type and puts it on the storage of the
    /// first vegetation system only. The system list is assumed to be non-empty. Nothing is
    /// assigned if either the package or the storage is null.
    /// </summary>
    private void SetPersistentVegetationStoragePackage()
    {
        TVegetation env = _localizationService.GetSetting<VegetationLocalizationSetting>().VegetationType;
        
        // ------ [INFO] ------
        //
        //    -   Get persistent storage reference for the first VegetationSystem. This should be replace it if we take
        //      a leap into multiple VegetationSystems
        //
        // --------------------

        bakedVegetationHolder = VegetationStudioManager.Instance.VegetationSystemList[0].PersistentVegetationStorage;

        PersistentVegetationStoragePackage storagePackage =
            _vegetationSetting.GetPersistentVegetationStoragePackage(env);

        if (ObjectUtil.IsNotNull(storagePackage) && ObjectUtil.IsNotNull(bakedVegetationHolder))
        {
            bakedVegetationHolder.SetPersistentVegetationStoragePackage(storagePackage);
        }
    }

    /// <summary>
    /// Shared exit of initialization: sets IsServiceReady before raising OnServiceReady, so
    /// listeners see the service as ready.
    /// </summary>
    private void FinalizeInitialization()
    {
        IsServiceReady = true;
        OnServiceReady?.Invoke(this);
    }

    /// <summary>
    /// Unsubscribes itself first, so the configuration is applied only once from this path.
    /// </summary>
    private void OnEnvironmentServiceReady(IService service)
    {
        _environmentService.OnServiceReady -= OnEnvironmentServiceReady;
        OnEnvConfiguration(_environmentService.EnvironmentConfig);
    }

    public void FinalizeInScene()
    {
        // Mirrors the mode split in AddEnvironmentCameras, so the same cameras that were added are
        // removed.
        if (!_simMode.IsTrainingManagerMode())
        {
            RemoveCamerasCommon();
        }
        else
        {
            RemoveCamerasTM();
        }

        _environmentService.OnEnvConfiguration -= OnEnvConfiguration;
        UnsubscribeToLights();
    }

    private void SetWindZone()
    {
        // Every vegetation system gets the same Enviro wind zone.
        foreach (VegetationSystemPro vsp in VegetationStudioManager.Instance.VegetationSystemList)
        {
            vsp.SelectedWindZone = EnviroSkyMgr.instance.Components.windZone;
        }
    }

    /// <summary>
    /// Spawns every cell of every vegetation system.
    /// </summary>
    private void WarmUpVegetation()
    {
        foreach (VegetationSystemPro vsp in VegetationStudioManager.Instance.VegetationSystemList)
        {
            foreach (VegetationCell vc in vsp.VegetationCellList)
            {
                vsp.SpawnVegetationCell(vc);
            }
        }
    }

    /// <summary>
    /// Chooses the VR or the simulation preset for density and distances. Training manager mode
    /// overrides the distances and keeps only the tree density.
    /// </summary>
    public void UpdateVegetation()
    {
        if (_globalVrService.IsVR())
        {
            _vegetationDensity = _vegetationSetting.vrDensity;
            _vegetationDistance = _vegetationSetting.vrDistance;
            _vegetationlowVisibilityDistance = _vegetationSetting.vrLowVisibilityDistance;
        }
        else
        {
            _vegetationDensity = _vegetationSetting.simulationDensity;
            _vegetationDistance = _vegetationSetting.simulationDistance;
            _vegetationlowVisibilityDistance = _vegetationSetting.simulationLowVisibilityDistance;
        }

        if (_simMode.IsTrainingManagerMode())
        {
            // Fixed values for training manager mode: plant distance 1000, additional tree mesh
            // distance 100, additional billboard distance 2000. Plant and grass density are
            // zeroed.
            UpdateVegetationDistances(1000, 100, 2000);
            UpdateVegetationDensity(_vegetationDensity.treeDensity, 0, 0);
            return;
        }

        UpdateVegetationDensity(_vegetationDensity);
        UpdateVegetationDistances(_vegetationDistance);
    }

    /// <summary>
    /// Snow weather reads the current intensity from the environment service and applies the snow
    /// amount stored for that intensity. For example, a SNOW configuration sets every system to
    /// Setting[key]. A following non-snow configuration sets 0 once, and later non-snow
    /// configurations change nothing.
    /// </summary>
    private void OnEnvConfiguration(IEnvironmentConfiguration environmentConfiguration)
    {
        if (VegetationStudioManager.Instance == null || _vegetationSystemList == null) return;

        bool isItSnow = environmentConfiguration.CurrentWeather.Equals(TWeather.SNOW);

        if (isItSnow.Equals(true))
        {
            key.Intensity = _environmentService.EnvironmentConfig.CurrentIntensity;
            _snowEnabled = true;
            SetSnowValue(_vegetationSetting.Setting[key]);
        }
        else if (!isItSnow.Equals(_snowEnabled) && isItSnow.Equals(false))
        {
            _snowEnabled = false;
            SetSnowValue(0);
        }
    }

    /// <summary>
    /// Systems that already hold the value are skipped, which avoids a RefreshMaterials call. The
    /// comparison is exact float equality.
    /// </summary>
    private void SetSnowValue(float value)
    {
        for (int i = 0; i < _vegetationSystemList.Count; ++i)
        {
            if (_vegetationSystemList[i].EnvironmentSettings.SnowAmount.Equals(value)) continue;
            _vegetationSystemList[i].EnvironmentSettings.SnowAmount = value;
            _vegetationSystemList[i].RefreshMaterials();
        }
    }

    private void SubscribeToLights()
    {
        // Subscribes only in simulation mode with a data bus present. UnsubscribeToLights checks
        // the same condition, so the two calls stay paired.
        if (_simMode.IsSimulationMode() && ObjectUtil.IsNotNull(_dataBusService))
        {
            _dataBusService.SubscribeOnChangeValue(DataBusKey.FullBeamLights, this.OnLights);
        }
    }

    private void OnLights(DataBusObject data)
    {
    }

    private void UnsubscribeToLights()
    {
        if (_simMode.IsSimulationMode() && ObjectUtil.IsNotNull(_dataBusService))
        {
            _dataBusService.UnsubscribeOnChangeValue(DataBusKey.FullBeamLights, this.OnLights);
        }
    }

    private void AddEnvironmentCameras()
    {
        // Training manager mode registers only the camera under the main camera. Other modes
        // register all environment cameras of the main logic camera, plus the PIPO ones when that
        // service is bound.
        if (!_simMode.IsTrainingManagerMode())
        {
            AddCamerasCommon();
            return;
        }

        AddCamerasTM();
    }

    #region Camera Regulation

    private void AddCamerasCommon()
    {
        foreach (Camera cam in _cameraService.MainLogicCamera.EnvironmentCameras)
        {
            AddCamera(cam);
        }
        // Optional injection, so the PIPO service is null when it is not bound.
        if (_pipoCameraService == null) return;

        foreach (Camera pocam in _pipoCameraService.POLogicCamera.EnvironmentCameras)
        {
            AddCamera(pocam);
        }
    }

    private void RemoveCamerasCommon()
    {
        // Removal is skipped entirely while the camera service is not ready.
        if (!_cameraService.IsServiceReady) return;

        foreach (Camera cam in _cameraService.MainLogicCamera.EnvironmentCameras)
        {
            RemoveCamera(cam);
        }
        if (_pipoCameraService == null) return;
        foreach (Camera pocam in _pipoCameraService.POLogicCamera.EnvironmentCameras)
        {
            RemoveCamera(pocam);
        }
    }

    private void AddCamerasTM()
    {
        AddCamera(_cameraService.MainCamera.GetComponentInChildren<Camera>());
    }

    private void RemoveCamerasTM()
    {
        RemoveCamera(_cameraService.MainCamera.GetComponentInChildren<Camera>());
    }

    /// <summary>
    /// Registers the camera with the same flag values used by AddRearviewsCameras.
    /// </summary>
    public void AddCamera(Camera camera)
    {
        VegetationStudioManager.AddCamera(camera, false, true, false);
    }

    public void RemoveCamera(Camera camera)
    {
        VegetationStudioManager.RemoveCamera(camera);
    }

    /// <summary>
    /// Registers every rear-view camera with the Vegetation Studio manager.
    /// </summary>
    private void AddRearviewsCameras()
    {
        foreach (Camera cam in _rearviewService.GetRearviewCameras())
        {
            VegetationStudioManager.AddCamera(cam, false, true, false);
        }
    }
    #endregion

    /// <summary>
    /// Unpacks the struct in order: vegetationDistance, treeDistance, billboardDistance.
    /// </summary>
    public void UpdateVegetationDistances(VegetationDistance vd)
    {
        UpdateVegetationDistances(vd.vegetationDistance, vd.treeDistance, vd.billboardDistance);
    }

    /// <summary>
    /// Writes the same values to every vegetation system's settings. No refresh is triggered here.
    /// </summary>
    public void UpdateVegetationDistances(float vegetationDist, float treeDist, float billboardDist)
    {
        foreach (VegetationSystemPro vsp in VegetationStudioManager.Instance.VegetationSystemList)
        {
            vsp.VegetationSettings.PlantDistance = vegetationDist;
            vsp.VegetationSettings.AdditionalTreeMeshDistance = treeDist;
            vsp.VegetationSettings.AdditionalBillboardDistance = billboardDist;
        }
    }

    /// <summary>
    /// Unpacks the struct in order: tree, plant, grass.
    /// </summary>
    public void UpdateVegetationDensity(VegetationDensity vd)
    {
        UpdateVegetationDensity(vd.treeDensity, vd.plantDensity, vd.grassDensity);
    }

    /// <summary>
    /// Applies the same three densities to every vegetation system.
    /// </summary>
    public void UpdateVegetationDensity(float treeDens, float plantDens, float grassDens)
    {
        foreach (VegetationSystemPro vsp in VegetationStudioManager.Instance.VegetationSystemList)
        {
            vsp.VegetationSettings.TreeDensity = treeDens;
            vsp.VegetationSettings.PlantDensity = plantDens;
            vsp.VegetationSettings.GrassDensity = grassDens;
        }
    }

    private void OnLoad(UnityEngine.Object[] objects)
    {
        FinalizeInitialization();
    }

    /// <summary>
    /// Only clears readiness. Cameras and subscriptions are left for FinalizeInScene.
    /// </summary>
    public void OnExerciseEndInScene()
    {
        IsServiceReady = false;
    }


}
