/*
 * Sets up traffic on the scene's traffic network, builds a pool of traffic vehicles, scales how
 * many of them run by an intensity value, and places a loadable dumper beside the user's vehicle.
 * InitializeInScene drives the flow. In simulation mode it first requests the dumper, whose
 * creation callback stores it. If the SCENARIO entry says the scenario has no traffic, it stops
 * there. Otherwise it creates the spawner and, unless in replay, attaches a bounds collider and
 * the spawner to the main vehicle; it then either requests pooled vehicles, which start the
 * spawner once all arrive, or starts the spawner at once, and finally maps lane speed limits. Many
 * interface members have empty bodies or return fixed values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using agx;
using AGXUnity;
using RigidBody = AGXUnity.RigidBody;
using AGXUnity.Collide;
using DTerrain;
using IGG.Terrain;
using TellaDor.Configuration;
using TellaDor.SimulatorModes;
using TrafficSystem;
using TrafficSystem.Terrain;
using TrafficSystemExtended;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.AGX;
using Zenject;

namespace TellaDor.Services
{
    /// <summary>
    /// Implements ITrafficService with Zenject-injected services; every exercise flag, such as
    /// SCENARIO or DUMPER_LOAD_POSITION, is read from the context service's parameter dictionaries.
    /// </summary>
    public class AlgoryxTrafficService : MonoBehaviour, ITrafficService
    {
        [Inject] private TellaDor.SimulatorModes.ISimulatorModes simMode;
        [Inject] private IGlobalSceneryService _globalSceneryService;
        [Inject] private SceneryService.ISceneryService _sceneryService;
        [Inject] private DiContainer _container;
        [Inject] private IContextService _contextService;
        [Inject] private VehicleFactory.ITrafficVehicleFactoryService _trafficVehicleFactoryService;
        [Inject] protected VehicleDynamics.IVehicleService _vehicleService;
        [Inject] protected TrafficService.ColliderFactory _encapsuleColliderFactory;
        
        [Inject] protected TellaDor.Services.Algoryx.IAlgoryxCollisionsService _collisionsService;
        [Inject] private TellaDor.Configuration.IConfiguration _configuration;
        [Inject] private IGameObjectCreationService _gameObjectCreationService;
        
        private TSMainManager _trafficNetworkManager;
        /// <summary>
        /// Planned vehicle count per type id; null until CalculateTotalCars fills it, and read by
        /// CreateTrafficVehicles.
        /// </summary>
        private Dictionary<VehicleFactory.TrafficVehicleInfo.Id, int> _maxVehiclePerType;
        private GameObject _spawnedEntitiesContainer;
        private SMKTrafficSpawner _trafficSpawner;
        private GameObject _carsContainer;
        /// <summary>
        /// Pooled traffic vehicles as factory callbacks deliver them; passed to the spawner and
        /// walked at exercise end to deregister their bodies.
        /// </summary>
        private List<GameObject> _trafficVehicles = new List<GameObject>();
        /// <summary>
        /// Number of vehicles expected from the factory; OnVehicleCreated starts the spawner when
        /// the pool reaches it.
        /// </summary>
        private int _totalcars;
        private float _trafficIntensity;
        private TrafficSetting _trafficSetting;
        private SceneryService.BasicScenerySetting _scenerySetting;
        private GameObject _dumper;
        private GameObject _entitiesPool;

        public string ServiceName { get; }
        public bool IsServiceReady { get; private set; }
        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            // Read here because CreateSpecialEntities iterates _trafficSetting.LoadableVehicle.
            _trafficSetting = _configuration.GetSetting<TrafficSetting>();
            if (simMode.IsSimulationMode())
            {
                CreateSpecialEntities();

            }
            string val;
            // Only when SCENARIO is present is the scenario database consulted; First throws
            // InvalidOperationException if no database value equals it, and any HasTraffic text
            // other than "1" ends initialization here.
            if (_contextService.OriginalExerciseParameteres.TryGetValue("SCENARIO", out val) &&
                !_configuration.OriginalSimParametersDB.GetParamByID("SCENARIO").Values.First(
                    x => x.Value.Equals(val)
                ).HasTraffic.Equals("1"))
            {
                // Ready is reported without a spawner, so members that use _trafficSpawner have
                // nothing to act on in this case.
                IsServiceReady = true;
                OnServiceReady?.Invoke(this);
                return;
            }
            
            _trafficSetting = _configuration.GetSetting<TrafficSetting>();
            _scenerySetting = _configuration.GetSetting<SceneryService.BasicScenerySetting>();
            _trafficSpawner = new GameObject("TrafficSpawner")
                .AddComponent<SMKTrafficSpawner>();
            // The getter searches the scene on first use and caches the manager that
            // LocalizeSpeeds later reads through the field.
            _trafficSpawner.manager = TsMainManager;
            
            _trafficSpawner.SetSettings(_trafficSetting, _scenerySetting);
            _trafficSpawner.unusedCarsPosition = _configuration.GetSetting<SceneryService.BasicScenerySetting>().unusedAssetsPosition;
            _trafficSpawner.Container = _container;
            // Parked at (5000, 5000, 5000), away from the play area; when CreateSpecialEntities
            // already made one, this replaces that reference.
            _spawnedEntitiesContainer = new GameObject("SpawnedEntitiesContainer");
            _spawnedEntitiesContainer.transform.position = new Vector3(5000f, 5000f, 5000f);
            
            // In replay mode the collider and spawner are not attached to the user vehicle.
            if (!simMode.IsReplayMode())
            {
                SetVehicleComponents();
            }

            // Amount here is the unscaled value from settings; the pool is sized from it first,
            // and only afterwards SetTrafficIntensity scales Amount down to the share that
            // actually spawns.
            if ((simMode.IsSimulationMode()) && ((_trafficSpawner.Amount) != 0))
            {
                CreateTrafficVehicles();
                SetTrafficIntensity();
            }
            else
            {
                
                // With no pool to wait for, the spawner is started immediately with an empty
                // vehicle list.
                InitSpawner();
            }

            LocalizeSpeeds();
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        private void Start()
        {
            // NameToLayer returns -1 when no layer has this name.
            pGroundLayer = LayerMask.NameToLayer("P_Ground");
        }

        public void FinalizeInScene()
        {
            // Undoes the subscription made in the Inject method.
            _vehicleService.OnCompletedSpawn -= OnCompletedVehicleSpawned;
        }
        
        public void OnExerciseEndInScene()
        {
            if (_dumper != null)
            {
                // Only the dumper's root RigidBody is deregistered.
                _collisionsService.DesregisterDynamicRigidBody(_dumper.GetComponent<RigidBody>());
            }
            for (int i = 0; i < _trafficVehicles.Count; i++)
            {
                // Looks only on the vehicle's root object; vehicles without a body there are
                // skipped.
                var rb = _trafficVehicles[i].GetComponent<RigidBody>();
                if (rb != null)
                    _collisionsService.DesregisterDynamicRigidBody(rb);
            }
            IsServiceReady = false;
        }

        #region Busstops
        public event Action OnFillBusStops;
        public event Action OnReleaseBusStops;
        public event Action OnBusStopEnter;
        public event Action OnBusStopExit;

        public void FillAllBusStops()
        {

        }

        public void ReleaseAllBusStops()
        {
        }

        public void BusStopReady()
        {
        }
        #endregion Busstops

        public event Action OnTrafficCleared;
        public event Action OnCrossingEntityCleared;
        public bool TrafficIntensityLocked { get; set; }

        public float TrafficIntensity
        {
            get => _trafficIntensity;
            // The assignment expression stores the value and passes that same value on, so the
            // spawner amount, the event and the saved parameter all follow.
            set => SetTrafficIntensity((_trafficIntensity = value));
        }

        public void ClearTraffic()
        {
            // Requires the spawner created in InitializeInScene.
            _trafficSpawner.RemoveAllCars();
            if(OnTrafficCleared != null)
                OnTrafficCleared();
        }

        public void ClearCrossingEntities()
        {
        }

        public float GetUserLaneSpeed()
        {
            return 100f;
        }

        public event Action<TCrossingEntityType> OnCrossingEntitySpawned;
        public event Action OnSpawnAccident;
        public event Action OnSpawnBrokenCar;
        public event Action<TVehicleType> OnVehicledSpawned;
        public event Action<float> OnTrafficIntensityChanged;
        public event Action OnVehicleOvertakingSpawned;
        public event Action OnTrafficJamCreated;
        public void SpawnAccidentByDifficulty(TDifficulty diff)
        {
        }

        public void SpawnBrokenCarByDifficulty(TDifficulty diff)
        {
        }

        public void SpawnAccidentByDistance(float distance)
        {
        }

        public void SpawnBrokenCarByDistance(float distance)
        {
        }

        public void GetPositionRelativeToUserVehicle(float distance, out Vector3? position, out Quaternion? rotation)
        {
            position =
                Vector3.back;
            rotation = Quaternion.identity;
        }


        /// <param name="vType">The type of vehicle to spawn</param>
        /// <param name="distance">Distance relative to the user</param>
        public void SpawnVehicleByDistance(TVehicleType vType = TVehicleType.car, float distance = 10f)
        {
        }

        /// <param name="vType">The type of vehicle to spawn</param>
        /// <param name="time">Time relative to the user</param>
        public bool SpawnVehicleByTime(TVehicleType vType = TVehicleType.car, float time = 5f)
        {
            return false;
        }

        public void SpawnCrossingEntityByDistance(TCrossingEntityType cType = TCrossingEntityType.pedestrian, float distance = 50f)
        {
        }

        public void SpawnCrossingEntityByDifficulty(TCrossingEntityType cType = TCrossingEntityType.pedestrian, TDifficulty diff = TDifficulty.Easy)
        {
        }
        #region new algoryx entity

        public void SpawnTrafficEntity(TSLaneInfo.VehicleType trafficentityType, int laneindex)
        {

            return;
        }

        public void SpawnTrafficEntity(TSLaneInfo.VehicleType trafficentityType, int laneindex, out TSTrafficAI entity)
        {
            entity = null;
        }
        #endregion

        public void SpawnTrainInLevelCrossing()
        {
        }

        public SMKTrafficSpawner TrafficSpawner => _trafficSpawner;

        /// <summary>
        /// Network manager of the traffic system
        /// </summary>
        public TSMainManager TsMainManager
        {
            get
            {
                // Unity's bool conversion also treats a destroyed manager as missing, which
                // triggers a new search.
                if (_trafficNetworkManager)
                    return _trafficNetworkManager;
                // With several managers in the scene, the first element of the returned array is
                // cached; with none, null is returned and not cached, so each call searches again.
                TSMainManager[] actTsMainManagers = FindObjectsOfType<TSMainManager>();
                foreach (TSMainManager tsMainManager in actTsMainManagers)
                    return _trafficNetworkManager = tsMainManager;
                return null;
            }
        }

        public VehicleFactory.ITrafficVehicleFactoryService FactoryService { set; get; }


        public TSLaneConnector GetConnectorBetweenLanes(TSLaneInfo originLane, TSLaneInfo endLane)
        {
            return null;
        }

        /// <summary>
        /// Triggers when the user vehicle changes its actual lane point
        /// </summary>
        public event Action<TSLaneInfo> OnUserLaneChange;
        public event Action<TSPoints> PlacedInPriorityNode;
        public event Action<TSPoints> StopWatched;
        public event Action<TSPoints> StopCrossed;
        public event Action<TSPoints> StopFinished;
        public event Action<TSTrafficLight> TrafficLightWatched;
        public event Action<TSTrafficLight> TrafficLightCrossed;
        public event Action<TSTrafficLight> TrafficLightFinished;
        public event Action<LaneInfo> NewNodeReached;
        public event Action<LaneInfo> UpdatedLaneInfo;

        public event Action<VehicleAroundEventsArg> VehicleBehind;

      
        public LaneInfo CurrentLaneInfo()
        {
            return null;
        }

        public void SpawnTrafficEntity(TSTrafficAI vehicleAi, int laneindex)
        {
        }


        /// <summary>
        /// InitializeInScene SMKTrafficSpawner
        /// </summary>
        private void InitSpawner()
        {
            // Clears initializeOnStart so the spawner is initialized here with the pooled vehicles
            // instead of on its own.
            _trafficSpawner.initializeOnStart = false;
            _trafficSpawner.InitializeMe(_trafficVehicles);
        }

        /// <summary>
        /// Set the components that allow the vehicle to lay on the network
        /// </summary>
        protected virtual void SetVehicleComponents()
        {
           
             // Adds a new collider holder under the main vehicle, then sizes a trigger box to its
             // physics boxes.
             var encapsuleGo = _encapsuleColliderFactory.Create();
             encapsuleGo.gameObject.transform.position = Vector3.zero;
             encapsuleGo.gameObject.transform.rotation = Quaternion.identity;
             _vehicleService.MainVehicle.AddChild(encapsuleGo.transform);
             AlgoryxInternalInterfaces anchorGo =  _vehicleService.MainVehicle.GetComponentInVehicle<AlgoryxInternalInterfaces>();
             Quaternion bodyTransformRot = anchorGo.transform.rotation;
             // The body's rotation is zeroed while bounds are measured, because world-space Bounds
             // are axis aligned; this keeps the box aligned with the body rather than with the
             // world.
             anchorGo.transform.rotation = Quaternion.identity;
             AddChildBoundsColliderAGX(anchorGo.gameObject, true, encapsuleGo.gameObject);
             // Restores the body rotation and turns the holder to match, so the box follows the
             // body.
             anchorGo.transform.rotation = bodyTransformRot;
             encapsuleGo.gameObject.transform.rotation = anchorGo.transform.rotation;
             _trafficSpawner.transform.position = Vector3.zero;
            // Parenting the spawner to the main vehicle makes spawning follow the user.
            _vehicleService.MainVehicle.AddChild(_trafficSpawner.transform);

        }

        /// <summary>
        /// Builds a trigger BoxCollider on holder that covers every non-sensor AGX Box under
        /// physicGameObject. Each box is treated as axis aligned at its world position with size
        /// HalfExtents * 2, and the start bounds is a zero-size point at the body's position, so
        /// that point is always inside. Example: body at (0,0,0), one box at (0,1,2) with half
        /// extents (1,1,1) gives bounds min (-1,0,0), max (1,2,3), center (0,1,1.5), size (2,2,3).
        /// </summary>
        private void AddChildBoundsColliderAGX(GameObject physicGameObject, bool isTrigger, GameObject holder)
        {
            Box[] collides = physicGameObject.GetComponentsInChildren<Box>();

            Bounds bounds = new Bounds(Vector3.zero, Vector3.zero);
            bounds.center = physicGameObject.transform.position;
            bounds.size = Vector3.zero;
            foreach (var collide in collides)
            {
                if (!collide.IsSensor)
                {
                    bounds.Encapsulate(new Bounds(collide.gameObject.transform.position,
                        collide.HalfExtents * 2));
                }
            }

            BoxCollider box = holder.AddComponent<BoxCollider>();
            // The center is stored in physicGameObject's local space.
            box.center = physicGameObject.transform.InverseTransformPoint(bounds.center);
            box.size = bounds.size;
            box.isTrigger = isTrigger;
        }

        [Inject]
        private void Inject()
        {
            // Zenject calls inject methods after it fills injected fields, so _vehicleService is
            // set when this runs.
            _vehicleService.OnCompletedSpawn += OnCompletedVehicleSpawned;
        }

        private void OnCompletedVehicleSpawned()
        {
        }

        /// <summary>
        /// Sets the spawner's active Amount from an intensity. With a traffic scenario, Amount =
        /// round(totalAmountOfCars * clamp(intensity, 0, 1)), e.g. 40 cars at 0.35 gives 14;
        /// otherwise 0. Does nothing at all, not even the event, when SCENARIO is absent.
        /// </summary>
        void SetTrafficIntensity(float intensity)
        {
            string val;
            if (_contextService.OriginalExerciseParameteres.TryGetValue("SCENARIO", out val))
            {
                var lo = _configuration.OriginalSimParametersDB.GetParamByID("SCENARIO").Values.First(
                    x => x.Value.Equals(val)
                );
                if (_trafficSpawner != null)
                    _trafficSpawner.Amount = lo.HasTraffic.Equals("1") ? Mathf.RoundToInt(_trafficSpawner.totalAmountOfCars * Mathf.Clamp(intensity, 0f, 1f)):0;
                // Intensities below 0.1 remove every current car as well as shrinking Amount.
                if (intensity < 0.1f && _trafficSpawner != null)
                {
                    ClearTraffic();
                }
                if (OnTrafficIntensityChanged != null)
                {
                    OnTrafficIntensityChanged(intensity);
                }
                // Keeps the value with two decimals in the modified exercise parameters.
                _contextService.ModifiedExerciseParameteres["TRAFFIC_INTENSITY"] = intensity.ToString("0.00");
            }
        }

        /// <summary>
        /// Scales the unscaled Amount by TRAFFIC_INTENSITY, e.g. 30 at "0.5" gives 15. Unlike the
        /// float overload it does not clamp, and float.Parse throws FormatException on text that is
        /// not a number. SCENARIO must be present even though its value is not used.
        /// </summary>
        private void SetTrafficIntensity()
        {
            string value;
            string scenary;
            
            if (_contextService.OriginalExerciseParameteres.TryGetValue("TRAFFIC_INTENSITY", out value) &&
                _contextService.OriginalExerciseParameteres.TryGetValue("SCENARIO", out scenary))
            {
                _trafficSpawner.Amount = Mathf.RoundToInt((_trafficSpawner.Amount) * (_trafficIntensity = float.Parse(value, CultureInfo.InvariantCulture)));
            }
        }

        //BARREL
        //----------------------------------------------------------------------------------------
        int[] layerIDsToHit = {21};
        /// <summary>
        /// Public, so Unity serializes it, but SpawnDumper overwrites it before use.
        /// </summary>
        public LayerMask layersToHit;
        /// <summary>
        /// Shared by SpawnDumper and the gizmo drawing.
        /// </summary>
        Vector3 raycastorigin;
        int pGroundLayer;

        /// <summary>
        /// Both this and rb are set by GetStaticDumperRB when the dumper arrives.
        /// </summary>
        LoadableDumperDescriptor loadableDumperDescriptor;
        RigidBody rb;

        string _dumperLoadPos;

        /// <summary>
        /// SpawnDumper.
        /// </summary>
        /// <returns>int.</returns>
        public int SpawnDumper()
        {
            //get loadposition
            if (_contextService.ModifiedExerciseParameteres.TryGetValue("DUMPER_LOAD_POSITION", out _dumperLoadPos))
            {
                //select raycast position
                if(_dumperLoadPos == "BACK")
                {
                    //backChecking
                    layersToHit = CreateLayerMask(layerIDsToHit);
                    // Needs the descriptor from OnDumperSpawn; the bucket transform chosen by the
                    // load side is where the downward ray starts.
                    raycastorigin = loadableDumperDescriptor.backBucketTransform.position;
                }
                else
                {
                    //lateral checking
                    layersToHit = CreateLayerMask(layerIDsToHit);
                    raycastorigin = loadableDumperDescriptor.lateralBucketTransform.position;
                }
            }
            else
            {// NONE STATIC POINT
             //SpawnDumper NOT POSSIBLE //DUMPER_LOAD_POSITION NOT FOUND
                return -2;
            }

           // Returns 0 when the dumper is placed, -1 when the ray misses, hits a layer outside the
           // mask or lands on steep ground, and -2 when a parameter is missing or the ground is
           // too close.
           RaycastHit hit;
            // DETECT ANGLE
            // REALLOCATE DUMPER
            // SPAWN DUMPER
            if (Physics.Raycast(raycastorigin, Vector3.down, out hit, 20f))
            {
                //Check the layer we hitted
                if ((layersToHit & (1 << hit.transform.gameObject.layer)) != 0)
                {
                    Vector3 normal = hit.normal;
                    
                    // A normal with y below 0.9 means a slope steeper than about 25.8 degrees.
                    if (normal.y < 0.9)
                    {
                        //angles that collide with the dumper
                        //SpawnDumper NOT POSSIBLE //HIGH ANGLE WHEN RAYCAST
                        return -1;
                    }


                    // Activated before the height and LOADABLE_VEHICLE checks, which can still
                    // return -2.
                    _dumper.SetActive(true);

                    //DETECT Z HEIGTH VALIDATION PARA LOS DOS
                    if (_contextService.ModifiedExerciseParameteres.TryGetValue("DUMPER_LOAD_POSITION", out _dumperLoadPos))
                    {
                        if (_dumperLoadPos == "BACK")
                        {
                            // hit.distance is the bucket's height above the hit, which must reach
                            // the descriptor's minimum.
                            if (hit.distance < loadableDumperDescriptor.minHeightToBackSpawn)
                            {
                                //SpawnDumper NOT POSSIBLE //LOW HEIGTH VALIDATION BACK RAYCAST
                                return -2;
                            }

                            //position
                            Vector3 loadPositionForward;

                            //Depends the kind of truck
                            if (!_vehicleService.MainVehicle.GetComponentInVehicle<VehicleDynamics.AGX.ExcavatorController>())
                            {
                                loadPositionForward = loadableDumperDescriptor.raycastBackDumperPosition.forward;
                            }
                            else
                            {
                                loadPositionForward = loadableDumperDescriptor.excavatorFrontPosition.forward;
                            }
                            //rotation?
                            Quaternion lookRotation = Quaternion.LookRotation(loadPositionForward,normal);
                            rb.Native.setRotation(new agx.Quat(lookRotation.x, -lookRotation.y, -lookRotation.z, lookRotation.w));
                            
                            Vector3 loadPositionPointPlusDistance = hit.point;
                            //placed in Z

                            float zOffset;
                            if (_contextService.ModifiedExerciseParameteres.TryGetValue("LOADABLE_VEHICLE", out string lv))
                            {
                                if (lv == "TRUCK")
                                {
                                    zOffset = 8.5f;
                                }
                                else
                                {
                                    zOffset = 3.2f;
                                }
                            }
                            else
                            {
                                return -2;
                            }

                            // The dumper sits zOffset along the chosen forward from the hit: a hit
                            // at (10,0,5) with forward (0,0,1) and TRUCK gives (10,0,13.5), sent
                            // to AGX as (-10,0,13.5).
                            Vector3 loadPosition = loadPositionPointPlusDistance + loadPositionForward * zOffset;
                            rb.Native.setPosition(new agx.Vec3(-loadPosition.x, loadPosition.y, loadPosition.z));
                        }
                        else
                        {
                            if (hit.distance < loadableDumperDescriptor.minHeightToLateralSpawn)
                            {
                                //SpawnDumper NOT POSSIBLE //LOW HEIGTH VALIDATION LATERAL RAYCAST
                                return -2;
                            }
                            //rotation?
                            Vector3 loadPositionForward = loadableDumperDescriptor.raycastLateralDumperPosition.forward;
                            // The lateral branch mirrors the back branch, with its own height
                            // minimum and offsets.
                            Quaternion lookRotation = Quaternion.LookRotation(loadPositionForward, normal);
                            rb.Native.setRotation(new agx.Quat(lookRotation.x, -lookRotation.y, -lookRotation.z, lookRotation.w)); 
                            
                            //placed in Z
                            Vector3 loadPositionPointPlusDistance = hit.point;
                            float zOffset;
                            if (_contextService.ModifiedExerciseParameteres.TryGetValue("LOADABLE_VEHICLE", out string lv))
                            {
                                if (lv == "TRUCK")
                                {
                                    zOffset = 5f;
                                }
                                else
                                {
                                    zOffset = 2.5f;
                                }
                            }
                            else
                            {
                                return -2;
                            }
                            Vector3 loadPosition = loadPositionPointPlusDistance + loadPositionForward * zOffset;
                            rb.Native.setPosition(new agx.Vec3(-loadPosition.x, loadPosition.y, loadPosition.z));
                        }
                        // Moves the placed dumper out of the inactive pool, if DespawnDumper put
                        // it there.
                        _dumper.transform.parent = _spawnedEntitiesContainer.transform;
                        _dumper.GetComponentInChildren<BucketManager>().InitBucket();
                        _dumper.GetComponentInChildren<AGXParticlesDetector>().InitParticlesDetector();

                        OnSpawnDumper?.Invoke();
                        //SpawnDumper POSSIBLE
                        return 0;
                    }
                    else
                    {
                        //SpawnDumper NOT POSSIBLE //DUMPER_LOAD_POSITION NOT FOUND
                        return -1;
                    }
                }
                else
                {
                    //SpawnDumper NOT POSSIBLE //WRONG LAYER"; 
                    return -1;
                }
            }
            else
            {
                return -1;
            }
        }   
        //DEBUG RAYCAST----------------------
        private void OnDrawGizmos()
        {
            Gizmos.color = Color.red;
            // Same 20-unit length as the raycast.
            Gizmos.DrawLine(raycastorigin, raycastorigin + Vector3.down * 20);
        }
        /// <summary>
        /// ORs one bit per layer id, e.g. {3, 5} gives 8 | 32 = 40.
        /// </summary>
        LayerMask CreateLayerMask( int[] layerIDs)
        {
            LayerMask tempMask = (LayerMask)0;
            foreach (int id in layerIDs)
            {
                tempMask |= (1 << id);
            }
            return tempMask;
        }

        /// <summary>
        /// Creation callback passed to NetCreate; stores the dumper, parks its physics body at AGX
        /// (5000, 5000, 5000), parents it to the entities container and registers its body for
        /// collisions.
        /// </summary>
        private void OnDumperSpawn(GameObject go)
        {
            _dumper = go;
            GetStaticDumperRB();
            rb.Native.setPosition(new agx.Vec3(5000, 5000, 5000));
            TransformUtils.AddChild(_spawnedEntitiesContainer.transform, go.transform);
            CreatorTemplates.Instantiate(go, Mode.Simulation);
            _collisionsService.RegisterDynamicRigidBody(rb, _dumper.GetComponentInChildren<MultiTag>());
        }

        private void GetStaticDumperRB()
        {
            // The descriptor comes from the user's main vehicle, not the dumper; it holds the
            // bucket and placement markers.
            loadableDumperDescriptor = _vehicleService.MainVehicle.GetComponentInVehicle<LoadableDumperDescriptor>();
            rb = _dumper.GetComponent<RigidBody>();
        }

        /// <summary>
        /// Requests each LoadableVehicle entry whose name equals LOADABLE_VEHICLE; several matches
        /// mean several requests, and each callback overwrites _dumper. Without that parameter no
        /// dumper or containers are made.
        /// </summary>
        private void CreateSpecialEntities()
        {
            string current;
            if (_contextService.ModifiedExerciseParameteres.TryGetValue("LOADABLE_VEHICLE", out current))
            {
                foreach (var vehiclesIds in _trafficSetting.LoadableVehicle)
                {
                    if (current == vehiclesIds.LoadableVehicleName)
                    {
                        _gameObjectCreationService.NetCreate(vehiclesIds.LoadableVehicleGO, OnDumperSpawn);
                    }
                }
            }
            else
            {
                return;
            }
            _spawnedEntitiesContainer = new GameObject("SpawnedEntitiesContainer");
            _spawnedEntitiesContainer.transform.position = new Vector3(5000f, 5000f, 5000f);
            _entitiesPool = new GameObject("SpecialEntitiesPool");
            _entitiesPool.transform.position = new Vector3(5000f, 5000f, 5000f);
            // The pool is inactive, so anything parented to it is hidden.
            _entitiesPool.SetActive(false);
        }

        /// <summary>
        /// Resets the Unity transform and hides the dumper by parenting it to the inactive pool.
        /// </summary>
        public void DespawnDumper()
        {
            _dumper.transform.position = Vector3.zero;
            _dumper.transform.rotation = Quaternion.identity;
            _dumper.transform.parent = _entitiesPool.transform;
        }

        /// <summary>
        /// Creates all Traffic Vehicles
        /// </summary>
        private void CreateTrafficVehicles()
        {
            // Requests the per-type counts from the factory; OnVehicleCreated pools each result.
            _carsContainer = new GameObject("TrafficCarsContainer");
           
            _totalcars= CalculateTotalCars();

            for (int i = 0; i < _trafficSetting.VehiclesIds.Count; i++)
            {
                    // A type missing from the table reads as zero vehicles.
                    _maxVehiclePerType.TryGetValue(_trafficSetting.VehiclesIds[i].Id, out var ids);
                    for (int k = 0; k < ids; k++)
                    {
                        _trafficVehicleFactoryService.Create(_trafficSetting.VehiclesIds[i].Id, OnVehicleCreated);
                    }
                
            }
        }

        /// <summary>
        /// Each type gets floor(Amount * Proportion / 100): with Amount 40, proportion 25 gives 10
        /// and 33 gives 13. Rounding down can make the total smaller than Amount, and a repeated
        /// type id makes Add throw ArgumentException.
        /// </summary>
        private int CalculateTotalCars()
        {
            _maxVehiclePerType = new Dictionary<VehicleFactory.TrafficVehicleInfo.Id, int>();

            int total = 0;

            for (int i = 0; i < _trafficSetting.VehiclesIds.Count; i++)
            {
                var max = Mathf.FloorToInt((_trafficSpawner.Amount * _trafficSetting.VehiclesIds[i].Proportion) / 100f);
                _maxVehiclePerType.Add(_trafficSetting.VehiclesIds[i].Id, max);
                total += max;
            }
            return total;
        }

        
        /// <summary>
        /// Disables, pools and registers each vehicle, then starts the spawner once the pool size
        /// equals _totalcars; if every per-type count is zero, nothing is requested and this never
        /// runs.
        /// </summary>
        private void OnVehicleCreated(GameObject vehicle)
        {
            vehicle.SetActive(false);
            vehicle.transform.parent = _carsContainer.transform;
            _trafficVehicles.Add(vehicle);
          
            TrafficParticleEmmiter particleEmitter = vehicle.GetComponentInChildren<TrafficParticleEmmiter>();
            if (particleEmitter != null)
                particleEmitter.Initialize();
            _collisionsService.RegisterDynamicRigidBody(vehicle.GetComponentInChildren<RigidBody>(),
                vehicle.GetComponentInChildren<MultiTag>());
            if (_totalcars == _trafficVehicles.Count)
                InitSpawner();
        }

        
        /// <summary>
        /// Copies each lane's maxSpeed, truncated to int, into localizedMaxSpeed, replacing it via
        /// the TrafficSpeedsSetting id-to-speed table when an entry matches: with {50: 30}, a 50
        /// lane gets 30 and an 80 lane keeps 80. A repeated id makes Add throw.
        /// </summary>
        private void LocalizeSpeeds()
        {
            TrafficSpeedsSetting trafficSpeed = _configuration.GetSetting<TrafficSpeedsSetting>();

            if (ObjectUtil.IsNull(trafficSpeed))
            {
                for (int i = 0; i < _trafficNetworkManager.lanes.Length; i++)
                {
                    _trafficNetworkManager.lanes[i].localizedMaxSpeed = (int) _trafficNetworkManager.lanes[i]
                        .maxSpeed;
                }

                return;
            }


            Dictionary<int, int> speeds = new Dictionary<int, int>();

            foreach (TrafficSpeedsSetting.TrafficSpeeds trafficSpeeds in trafficSpeed.speeds)
            {
                speeds.Add(trafficSpeeds.id, trafficSpeeds.speed);
            }

            for (int i = 0; i < _trafficNetworkManager.lanes.Length; i++)
            {
                if (speeds.ContainsKey((int) _trafficNetworkManager.lanes[i].maxSpeed))
                {
                    _trafficNetworkManager.lanes[i].localizedMaxSpeed =
                        speeds[(int) _trafficNetworkManager.lanes[i].maxSpeed];
                }
                else
                {
                    _trafficNetworkManager.lanes[i].localizedMaxSpeed = (int) _trafficNetworkManager.lanes[i]
                        .maxSpeed;
                }
            }
        }

        public void SpawnVehicleByDistance(VehicleFactory.TrafficVehicleInfo.Id vehicleId, float distance = 10, bool isEmergencyCar = false)
        {
        }

        public void SpawnBarricadeByDifficulty(TDifficulty diff)
        {
        }

        public void SpawnAmbushByDifficulty(TDifficulty diff)
        {
        }

        public void ArmyExplosionEvents(TArmyExplosionEvents cEvent = TArmyExplosionEvents.suspiciousVehicle, TDifficulty diff = TDifficulty.Easy)
        {
        }

        public void SpawnArmyExplosionEventByDifficulty(TArmyExplosionEvents cEvent = TArmyExplosionEvents.suspiciousVehicle, TDifficulty diff = TDifficulty.Easy)
        {
        }

        public event Action<TArmyExplosionEvents> OnArmyExplosionSpawned;
        public event Action OnSpawnBarricade;
        public event Action OnSpawnAmbush;
        public event Action OnSpawnDumper;

        public bool GetOppDirLane()
        {
            return false;
        }
    }
}
