/*
 * Registers free-route types for the current sim mode and fills the list of entities a route can
 * move. Training manager mode gets the editor manager, line renderer and controller factories,
 * edit canvas and route defaults. Simulation gets the runtime manager, and instructor mode gets
 * the arrow hierarchy sync; the node factory is bound in every mode. Start runs after the
 * bindings, and in training manager or terminal simulation mode it rebuilds characterOptions on
 * the shared FreeRouteSettings. Each entry maps a key to an asset name and AssetType, and the
 * entity set depends on the product root read from configuration.
 */
using Zenject;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using RouteCreator;
using UnityEngine;
using TellaDor.Services.TrainingManager;
using TellaDor.Services.Network.Messages;
using VehicleFactory;
using TellaDor.Services;

public class FreeRoutesInstaller : JALTALORMonoInstaller
{
    /// <summary>
    /// This is the instance bound by FreeRoutesSettingsInstaller, so the characterOptions written
    /// here can be seen by anything else holding that same object.
    /// </summary>
    [Inject]
    private FreeRouteSettings _settings;

    [Inject]
    private IContextService _context;
    
    [Inject]
    private IGameObjectCreationService _goCreationService;

    /// <summary>
    /// These three roots are matched case-insensitively against Product_Root by IsProductRoot.
    /// </summary>
    private const string logSimProductRoot = "LogSim";
    private const string mineSimProductRoot = "MS";
    private const string scraneProductRoot = "SCrane";

    /// <summary>
    /// Serialized inside the FreeRoutesSettingsInstaller asset; each block of prefabs feeds a
    /// different product branch of FillRouteCharacterOptions.
    /// </summary>
    [Serializable]
    public class FreeRouteSettings
    {
        [Header("GeneralPrefabs")]
        public GameObject freeRouteLineRenderer;

        public GameObject freeRouteNodePrefab;
        public GameObject freeRoutesRuntimeManager;
        public GameObject editFreeRoutesCanvas;

        [Header("Entities")]
        public TrafficVehicleFactoryService vehicleEntities;
        public List<GameObject> pedestrianEntities;

        public GameObject ball;
        public GameObject child;
        public GameObject wheelChair;

        [Header("LogSimEntities")]
        public GameObject forkliftToyota;
        public GameObject forkLiftStill;
        public GameObject logsimPedestrian1;
        public GameObject logsimPedestrian2;
        
        [Header("ConstruSimEntities")]
        public GameObject construsimPedestrian;

        [Header("MineSimEntities")]
        public GameObject dumper770Empty;
        public GameObject dumper770Loaded;
        public GameObject ixberia785Empty;
        public GameObject ixberia785Loaded;
        public GameObject cat993Empty;
        public GameObject cat993Loaded;
        public GameObject chevroletAvalancheDirt;

        [Header("Animals")]
        public GameObject horse;
        public GameObject dog;

        [Header("Entity lists for multiple entities randomization")]
        public List<VehicleFactory.TrafficVehicleInfo.Id> trucks;
        public List<VehicleFactory.TrafficVehicleInfo.Id> cars;
        public List<VehicleFactory.TrafficVehicleInfo.Id> trucksAndCars;


        [Header("Route default settings on route creation")]
        public RouteDefaultSettings routeDefaultSettings;

        [Header("Node default settings on node creation")]
        public NodeDefaultSettings nodeDefaultSettings;

        [Header("Node UI settings")]
        public NodeUISettings nodeUISettings;

        [Header("ChasedEntitySettings")]
        public GameObject chaseArrowIndication;
        public ArrowAnimationSettings arrowAnimationSettings;

        /// <summary>
        /// Unity does not serialize dictionaries, so this is built only in code;
        /// FillRouteCharacterOptions gives it a new dictionary each time it runs.
        /// </summary>
        [HideInInspector]
        public Dictionary<string, Tuple<string, AssetType>> characterOptions;
    }

    /// <summary>
    /// Keys are unique, and Dictionary.Add throws on a repeated key. MineSim and SCrane take only
    /// the mine list and return early, so they get no ball or animals. LogSim gets forklifts and
    /// its two pedestrians. Any other product gets traffic vehicles, the pedestrian list, Child and
    /// WheelChair. After that, every product except MineSim and SCrane gets Horse, Dog and Workman
    /// when they are set, and every product except LogSim also gets the Ball.
    /// </summary>
    private void FillRouteCharacterOptions()
    {
        if (ObjectUtil.IsNotNull(_settings))
        {
            // Made before the product check because FillMineSimEntities adds to it without
            // creating it.
            _settings.characterOptions = new Dictionary<string, Tuple<string, AssetType>>();

            // Numbers the pedestrian keys Pedestrian0, Pedestrian1 and so on across whichever
            // branch runs.
            int pedestrianIterator = 0;

            if (IsProductRoot(mineSimProductRoot) || IsProductRoot(scraneProductRoot))
            {
                FillMineSimEntities();
                return;
            }

            // Each IsProductRoot call reloads the product model in training manager mode, so the
            // result is kept for the ball check further down.
            bool isLogSim = IsProductRoot(logSimProductRoot);

            if (!isLogSim)
            {
                //Fill the vehicle options
                foreach (var vehicle in _settings.vehicleEntities.trafficVehicles)
                {
                    //Pedestrian don't need physical rendering prefab since they use an animation controller
                    //Rely on the logic for different pedestrians.

                    // Dumper needs special animation so it does not accept overriden pivot (ie. the MAIN not the _TM)

                    var isPedestrian = vehicle.Id == TrafficVehicleInfo.Id.Pedestrian;
                    // Pedestrian and Dumper ids pass the check below but get no entry from this
                    // loop.
                    var isDumper = vehicle.Id == TrafficVehicleInfo.Id.Dumper;

                    // The Id and the bundle asset name must both be present; an entry missing
                    // either is logged and skipped.
                    if (ObjectUtil.IsNotNull(vehicle.Id) && ObjectUtil.IsNotNull(vehicle.Model3DPrefab.assetNameInBundle))
                    {
                        if (!isPedestrian && !isDumper)
                        {
                            // See if the asset with the corrected pivots is available

                            try
                            {
                                // For an assetNameInBundle of "Bus" this asks for "Bus_TM" and, in
                                // the callback, stores ("Bus_TM", vehicle) under the Id's string.
                                // The entry appears only when GetEntity calls back, and the catch
                                // runs only if GetEntity throws.
                                _goCreationService.GetEntity(vehicle.Model3DPrefab.assetNameInBundle + "_TM", go =>
                                    _settings.characterOptions.Add(vehicle.Id.ToString(),
                                        new Tuple<string, AssetType>(vehicle.Model3DPrefab.assetNameInBundle + "_TM", AssetType.vehicle)));
                            }
                            catch
                            {
                                // In that case, fall back to regular asset with incorrect pivot but add a warning.

                                try
                                {
                                    // The fallback stores the plain asset name and logs an error
                                    // from inside the callback, so the error is written only when
                                    // the fallback asset is found.
                                    _goCreationService.GetEntity(vehicle.Model3DPrefab.assetNameInBundle, go =>
                                    {
                                        _settings.characterOptions.Add(vehicle.Id.ToString(),
                                            new Tuple<string, AssetType>(vehicle.Model3DPrefab.assetNameInBundle, AssetType.vehicle));

                                        Debug.LogError($"{vehicle.Model3DPrefab.assetNameInBundle}_TM prefab not available. Using default prefab " +
                                                            $"without corrected pivot instead.");
                                    });
                                }
                                catch
                                {
                                    // Just in case everything fails, add the error in console.

                                    Debug.LogError($"{vehicle.Model3DPrefab.assetNameInBundle} prefab not available or asset bundle missing");
                                }
                            }
                        }
                    }
                    else
                    {
                        Debug.LogError("Missing info in the TrafficVehicleFactoryService free route settings");
                    }
                }

                // The counter goes up for null entries as well, so a null at index 1 of three
                // gives the keys Pedestrian0 and Pedestrian2.
                foreach (var pedestrianPrefab in _settings.pedestrianEntities)
                {
                    if (ObjectUtil.IsNotNull(pedestrianPrefab))
                    {
                        _settings.characterOptions.Add($"Pedestrian{pedestrianIterator.ToString()}",
                            new Tuple<string, AssetType>(pedestrianPrefab.name, AssetType.pedrestrian));
                    }
                    else
                    {
                        Debug.LogError("Missing info in the JALTALORTrafficPedestrianGraphicsDescriptor free route settings");
                    }

                    pedestrianIterator++;
                }

                // Child and WheelChair are added only in the non-LogSim branch.
                _settings.characterOptions.Add("Child", new Tuple<string, AssetType>(_settings.child.name, AssetType.pedrestrian));
                _settings.characterOptions.Add("WheelChair", new Tuple<string, AssetType>(_settings.wheelChair.name, AssetType.pedrestrian));
            }
            else
            {
                // In the LogSim branch the counter goes up only when a pedestrian is added, so the
                // keys stay consecutive, for example Pedestrian0 and Pedestrian1.
                if (ObjectUtil.IsNotNull(_settings.forkliftToyota))
                {
                    _settings.characterOptions.Add("Toyota8FG", new Tuple<string, AssetType>(_settings.forkliftToyota.name, AssetType.logsimVehicle));
                }
                if (ObjectUtil.IsNotNull(_settings.forkLiftStill))
                {
                    _settings.characterOptions.Add("StillFMX20", new Tuple<string, AssetType>(_settings.forkLiftStill.name, AssetType.logsimVehicle));
                }
                if (ObjectUtil.IsNotNull(_settings.logsimPedestrian1))
                {
                    _settings.characterOptions.Add($"Pedestrian{pedestrianIterator.ToString()}",
                        new Tuple<string, AssetType>(_settings.logsimPedestrian1.name, AssetType.pedrestrian));
                    pedestrianIterator++;
                }
                if (ObjectUtil.IsNotNull(_settings.logsimPedestrian2))
                {
                    _settings.characterOptions.Add($"Pedestrian{pedestrianIterator.ToString()}",
                        new Tuple<string, AssetType>(_settings.logsimPedestrian2.name, AssetType.pedrestrian));
                    pedestrianIterator++;
                }
            }
            
            //Fill the ball
            if (ObjectUtil.IsNotNull(_settings.ball) && !isLogSim)
            {
                _settings.characterOptions.Add("Ball", new Tuple<string, AssetType>(_settings.ball.name, AssetType.ball));
            }

            //Fill the animals
            if (ObjectUtil.IsNotNull(_settings.horse))
            {
                _settings.characterOptions.Add("Horse", new Tuple<string, AssetType>(_settings.horse.name, AssetType.animal));
            }
            if (ObjectUtil.IsNotNull(_settings.dog))
            {
                _settings.characterOptions.Add("Dog", new Tuple<string, AssetType>(_settings.dog.name, AssetType.animal));
            }


            // Workman can be added only once, because FillMineSimEntities adds it on its own path,
            // which returns before reaching this point.
            if(ObjectUtil.IsNotNull(_settings.construsimPedestrian))
            {
                _settings.characterOptions.Add("Workman", new Tuple<string, AssetType>(_settings.construsimPedestrian.name, AssetType.pedrestrian));
            }

        }
        else
        {
            Debug.LogError("Installers settings cannot be null. Check for previous errors in the installer chain that can lead to this error.");
        }
    }

    /// <summary>
    /// base.Start runs first, then the options are built only in training manager mode, or in
    /// simulation mode when the ExerciseType variable is true. On bools, &amp; gives the same
    /// result as &amp;&amp; here, but it evaluates both sides.
    /// </summary>
    public override void Start()
    {
        base.Start();

        bool isTerminalSim = _context.GetVariableValue<bool>("ExerciseType");

        if (SimMode.IsTrainingManagerMode() || (SimMode.IsSimulationMode() & isTerminalSim))
        {
            FillRouteCharacterOptions();
        }
    }

    /// <summary>
    /// The three branches cover training manager mode, any mode that is neither training manager
    /// nor instructor, and instructor mode, so exactly one of them runs.
    /// </summary>
    public override void InstallBindings()
    {
        if (SimMode.IsTrainingManagerMode())
        {
            /// <summary>
            /// FreeRouteManager
            /// </summary>
            Container.BindInterfacesAndSelfTo<TrainingManagerEditorFreeRouteManager>()
                            .FromComponentInNewPrefabResource("Prefabs/tm_freeRouteManager").AsSingle();

            /// <summary>
            /// FreeRouteLineRenderer
            /// </summary>
            Container.BindFactory<FreeRouteLineRenderer, FreeRouteLineRenderer.FreeRouteLineRendererFactory>()
                .FromComponentInNewPrefab(_settings.freeRouteLineRenderer).UnderTransformGroup("FreeRouteLineRenderers");

            /// <summary>
            /// FreeRouteController
            /// </summary>
            Container.BindFactory<Vector3, FreeRouteController, FreeRouteController.FreeRouteFactory>();


            Container.BindFactory<EditFreeRoutesCanvas, EditFreeRoutesCanvas.EditFreeRouteCanvasFactory>()
                          .FromComponentInNewPrefab(_settings.editFreeRoutesCanvas);

            Container.BindInstance(_settings.routeDefaultSettings);
            // Container.Inject fills the [Inject] configuration field of this serialized instance,
            // which the FreeRouteEntityType getter reads.
            Container.Inject(_settings.routeDefaultSettings);
        }
        else if(!SimMode.IsInstructorMode())
        {
            // Outside training manager and instructor modes the runtime manager comes from its
            // prefab, is shared, and is built only when it is first requested.
            Container.Bind<FreeRouteRuntimeManager>().FromComponentInNewPrefab(_settings.freeRoutesRuntimeManager).AsSingle();
        }
        else
        {
            // In instructor mode the sync is a plain object made with new, and NonLazy creates it
            // when the container starts.
            Container.Bind<PIFreeRouteArrowHierarchySync>().FromNew().AsSingle().NonLazy();
        }

        /// <summary>
        /// FreeRouteNode
        /// </summary>
        Container.BindFactory<Vector3, int, int, FreeRouteNode, FreeRouteNode.NodeFactory>()
            .FromComponentInNewPrefab(_settings.freeRouteNodePrefab).UnderTransformGroup("FreeRouteNodes");




    }


    /// <summary>
    /// In training manager mode the product root comes from the product model loaded for the
    /// configured base product and country, and a missing entry gives false. In simulation mode it
    /// is read straight from the configuration, and any other mode gives false. The match ignores
    /// case, so a root of "logsim" matches "LogSim".
    /// </summary>
    private bool IsProductRoot(string productRootName)
    {
        bool isProduct = false;

        if (SimMode.IsTrainingManagerMode())
        {
            Configuration.TryGetValue("Configuration_TMBaseProduct", out string tMBaseProduct);
            Configuration.TryGetValue("Configuration_Country", out string countryConfiguration);

            TellaDor.Configuration.ProductModelFromFile.Load(tMBaseProduct, countryConfiguration).ProductConfigParameters
                .TryGetValue("Product_Root", out var productRoot);

            isProduct = productRoot != null && productRoot.value.Equals(productRootName, StringComparison.OrdinalIgnoreCase);
        }
        else if (SimMode.IsSimulationMode())
        {
            isProduct = Configuration.GetValue("Product_Root").Equals(productRootName, StringComparison.OrdinalIgnoreCase);
            
        }

        return isProduct;
    }

    /// <summary>
    /// Each mine vehicle is added as a vehicle asset only when its prefab is set, and missing ones
    /// are skipped without a log. The keys are fixed strings rather than field names;
    /// dumper770Empty, for example, is stored as EmptyCaterpillar775.
    /// </summary>
    private void FillMineSimEntities()
    {
        if (ObjectUtil.IsNotNull(_settings.dumper770Empty))
        {
            _settings.characterOptions.Add("EmptyCaterpillar775", new Tuple<string, AssetType>(_settings.dumper770Empty.name, AssetType.vehicle));
        }

        if (ObjectUtil.IsNotNull(_settings.dumper770Loaded))
        {
            _settings.characterOptions.Add("LoadedCaterpillar775", new Tuple<string, AssetType>(_settings.dumper770Loaded.name, AssetType.vehicle));
        }

        if (ObjectUtil.IsNotNull(_settings.ixberia785Empty))
        {
            _settings.characterOptions.Add("EmptyIxberia785", new Tuple<string, AssetType>(_settings.ixberia785Empty.name, AssetType.vehicle));
        }

        if (ObjectUtil.IsNotNull(_settings.ixberia785Loaded))
        {
            _settings.characterOptions.Add("LoadedIxberia785", new Tuple<string, AssetType>(_settings.ixberia785Loaded.name, AssetType.vehicle));
        }

        if (ObjectUtil.IsNotNull(_settings.cat993Empty))
        {
            _settings.characterOptions.Add("EmptyCaterpillar993", new Tuple<string, AssetType>(_settings.cat993Empty.name, AssetType.vehicle));
        }

        if (ObjectUtil.IsNotNull(_settings.cat993Loaded))
        {
            _settings.characterOptions.Add("LoadedCaterpillar993", new Tuple<string, AssetType>(_settings.cat993Loaded.name, AssetType.vehicle));
        }

        if (ObjectUtil.IsNotNull(_settings.chevroletAvalancheDirt))
        {
            _settings.characterOptions.Add("ChevroletAvalanche", new Tuple<string, AssetType>(_settings.chevroletAvalancheDirt.name, AssetType.vehicle));
        }

        // Workman is added here because the MineSim and SCrane path returns before the shared
        // Workman step.
        if (ObjectUtil.IsNotNull(_settings.construsimPedestrian))
        {
            _settings.characterOptions.Add("Workman", new Tuple<string, AssetType>(_settings.construsimPedestrian.name, AssetType.pedrestrian));
        }
    }
}
