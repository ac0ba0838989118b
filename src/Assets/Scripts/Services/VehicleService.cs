/*
 * Builds the trainee's vehicle and its trailers for a scene and moves them as one when a spawn is
 * requested. InitializeInScene takes the vehicle type from the exercise parameters, looks it up in
 * the vehicle database, subscribes to the spawn signals and starts creation. Creation waits for
 * every trailer factory, builds the main vehicle through the injected factory, chains the trailers
 * behind it and then initializes the main vehicle. Readiness comes only when that initialization
 * calls back: queued ready callbacks run first, then OnServiceReady. FinalizeInScene undoes all of
 * it so the service can be initialized again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TellaDor.Signals;
using TellaDor.Vehicles;
using UnityEngine;
using VehicleDatabase;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services
{
    public class VehicleService : IVehicleService
    {
        /// <summary>
        /// Key looked up in the context service's exercise parameters; its value is the vehicle
        /// database menu key.
        /// </summary>
        private const string VehicleTypeParam = "VEHICLE_TYPE";
        /// <summary>
        /// Codes passed with OnServiceFailed: 1 when the exercise gives no type, 2 when the
        /// database has no entry for it, and 3 when building throws.
        /// </summary>
        private const int NoVehicleTypeError = 1;
        private const int UnknownVehicleTypeError = 2;
        private const int VehicleNotBuiltError = 3;

        private readonly IVehicleDatabaseService _databaseService;
        private readonly IFactory<int, Action<IUserVehicle>, IUserVehicle> _userVehicleFactory;
        private readonly IContextService _contextService;
        private readonly SignalBus _signalBus;

        /// <summary>
        /// Callbacks queued by SubscribeVehicleReady before the vehicle is ready; emptied when they
        /// run and on FinalizeInScene.
        /// </summary>
        private readonly List<Action> _vehicleReadyCallbacks = new List<Action>();
        /// <summary>
        /// Filled through AddTransformSync without duplicates; cleared on FinalizeInScene.
        /// </summary>
        private readonly List<TransformSync> _transformSyncs = new List<TransformSync>();
        private bool _isVehicleReady;
        /// <summary>
        /// Guards the signal subscriptions, so a second InitializeInScene without FinalizeInScene
        /// does not subscribe twice.
        /// </summary>
        private bool _subscribedToSpawns;

        /// <summary>
        /// May stay null when no ISimulatorModes is bound; then the instructor branch in
        /// OnVehicleReady never runs.
        /// </summary>
        [InjectOptional] private SimulatorModes.ISimulatorModes _simulatorModes;
        [Inject] private DiContainer _container;

        /// <summary>
        /// The full type name, namespace included, used as the prefix of this service's log lines.
        /// </summary>
        public string ServiceName => GetType().ToString();
        public bool IsServiceReady { get; private set; }

        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;

        public event Action OnStartSpawn;
        public event Action OnCompletedSpawn;
        public event Action OnRemoteVehicle;

        public VehicleService(IVehicleDatabaseService databaseService, IFactory<int, Action<IUserVehicle>, IUserVehicle> userVehicleFactory, IContextService contextService, SignalBus signalBus)
        {
            _databaseService = databaseService;
            _userVehicleFactory = userVehicleFactory;
            _contextService = contextService;
            _signalBus = signalBus;
        }

        #region IVehicleService

        public UserVehicleHelper StaticInfo { get; private set; }

        public UserVehicleHelper RemoteStaticInfo { get; private set; }

        public bool IsSpawning { get; private set; }

        public IUserVehicle MainVehicle { get; private set; }

        /// <summary>
        /// Starts as an empty array, not null, so HasTrailers, LastVehicle and enumeration work
        /// before any trailer exists.
        /// </summary>
        public IUserVehicle[] Trailers { get; private set; } = new IUserVehicle[0];

        public bool HasTrailers => Trailers.Length > 0;

        /// <summary>
        /// The vehicle at the tail: the last trailer when there is one, otherwise MainVehicle,
        /// which is null before creation.
        /// </summary>
        public IUserVehicle LastVehicle => HasTrailers ? Trailers[Trailers.Length - 1] : MainVehicle;

        public IRemoteVehicleHelper RemoteMotorVehicle { get; private set; }

        /// <summary>
        /// After readiness the callback runs at once, on the caller's stack. Before readiness it
        /// waits in the queue and runs once, in the order added, from OnVehicleReady.
        /// </summary>
        public void SubscribeVehicleReady(Action callback)
        {
            if (_isVehicleReady)
            {
                callback();
                return;
            }

            _vehicleReadyCallbacks.Add(callback);
        }

        public IUserVehicle GetUserVehicleWithChild(Transform t)
        {
            // Checks the main vehicle first, then the trailers in order, and returns the first
            // whose IsChild accepts t; returns null when none does.
            foreach (IUserVehicle userVehicle in this)
            {
                if (userVehicle.IsChild(t))
                {
                    return userVehicle;
                }
            }

            return null;
        }

        public void AddTransformSync(TransformSync sync)
        {
            if (!_transformSyncs.Contains(sync))
            {
                _transformSyncs.Add(sync);
            }
        }

        public void RemoveTransformSync(TransformSync sync)
        {
            _transformSyncs.Remove(sync);
        }

        public bool IsRemoteVehicle(Transform t)
        {
            // False while no remote vehicle has arrived or t is null. Transform.IsChildOf also
            // counts the remote's own transform.
            return RemoteMotorVehicle != null && t != null && t.IsChildOf(RemoteMotorVehicle.Transform);
        }

        public void RespawnNoInterpolation(Vector3 position, Quaternion rotation)
        {
            // Takes the same path as the spawn signals, so the request is dropped if the vehicle
            // is not ready.
            Spawn(position, rotation);
        }

        /// <summary>
        /// Yields the main vehicle, when there is one, then each trailer in creation order;
        /// GetUserVehicleWithChild and Spawn walk vehicles in this order.
        /// </summary>
        public IEnumerator<IUserVehicle> GetEnumerator()
        {
            if (MainVehicle != null)
            {
                yield return MainVehicle;
            }

            foreach (IUserVehicle trailer in Trailers)
            {
                yield return trailer;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region ISceneService

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            string vehicleType = null;
            // A null parameter table, a missing key and an empty value all fail with code 1, and
            // then nothing is subscribed or built.
            if (_contextService.OriginalExerciseParameteres == null || !_contextService.OriginalExerciseParameteres.TryGetValue(VehicleTypeParam, out vehicleType) || string.IsNullOrEmpty(vehicleType))
            {
                Fail(NoVehicleTypeError, "The exercise names no " + VehicleTypeParam);
                return;
            }

            StaticInfo = _databaseService.GetByMenuKey(vehicleType);
            if (StaticInfo == null)
            {
                Fail(UnknownVehicleTypeError, "Unknown " + VehicleTypeParam + " " + vehicleType + ": the vehicle database has no vehicle of that key");
                return;
            }
            // The remote info is the same object as the local one, so both read one database
            // entry.
            RemoteStaticInfo = StaticInfo;

            // Subscribing comes before creation, so requests can arrive while the vehicle is being
            // built; Spawn drops them until it is ready.
            SubscribeToSpawns();
            CreateVehicle(vehicleType);
        }

        public void FinalizeInScene()
        {
            // Unsubscribing first keeps spawn requests from reaching vehicles that are being
            // disposed.
            UnsubscribeFromSpawns();

            MainVehicle?.Dispose();
            MainVehicle = null;
            foreach (IUserVehicle trailer in Trailers)
            {
                trailer.Dispose();
            }
            Trailers = new IUserVehicle[0];
            // Cleared so that SubscribeVehicleReady queues again and Spawn drops requests until
            // the next vehicle is ready. Queued callbacks that never ran are discarded.
            _isVehicleReady = false;
            _vehicleReadyCallbacks.Clear();
            _transformSyncs.Clear();
            IsServiceReady = false;
        }

        public void OnExerciseEndInScene()
        {
        }

        #endregion

        // The trailers' networked pieces come over the network: the vehicle waits for them, so that it is handed over in
        // the frame it is created and its input runs from its Init on
        private void CreateVehicle(string vehicleType)
        {
            // Each call checks every trailer factory. The first factory that is not ready
            // schedules a fresh call and ends this one.
            foreach (Vehicles.VehicleFactory.TrailerFactory factory in _container.Resolve<VehicleFactory.IVehicleFactoryService>().TrailerFactories)
            {
                if (!factory.IsReady())
                {
                    // A zero-delay retry through Timing.CallDelayed runs the whole check again;
                    // creation starts only in a call that finds every factory ready.
                    MovementEffects.Timing.CallDelayed(0f, () => CreateVehicle(vehicleType));
                    return;
                }
            }

            // The filter reports a build exception as failure 3 only while the service is not yet
            // ready; once it is ready, the exception propagates.
            try
            {
                _userVehicleFactory.Create(StaticInfo.UserVehicle.id, OnVehicleCreated);
            }
            catch (Exception e) when (!IsServiceReady)
            {
                Fail(VehicleNotBuiltError, "The vehicle " + vehicleType + " could not be built: " + e.Message);
            }
        }

        private void OnVehicleCreated(IUserVehicle userVehicle)
        {
            // MainVehicle is set before the trailers are built because CreateTrailers hands it to
            // each trailer.
            MainVehicle = userVehicle;
            CreateTrailers(userVehicle as BaseUserVehicle);
            MainVehicle.Initialize(OnVehicleReady);
        }

        // Each trailer behind the vehicle in front of it, ready before the vehicle is
        private void CreateTrailers(BaseUserVehicle front)
        {
            var factories = _container.Resolve<VehicleFactory.IVehicleFactoryService>();
            var trailers = new List<IUserVehicle>();
            Vehicles.VehicleFactory.VehicleFactory frontFactory = factories.MotorVehicleFactory;
            foreach (Vehicles.VehicleFactory.TrailerFactory factory in factories.TrailerFactories)
            {
                BaseUserVehicle trailer = factory.InstantiateRoot();
                // Each trailer is linked to the vehicle in front of it and to that vehicle's
                // factory. The first trailer links to the main vehicle and MotorVehicleFactory,
                // the next to the first trailer and its factory, and so on; every trailer also
                // gets the main vehicle.
                trailer.Initialize(null, factory, front, frontFactory, (BaseUserVehicle)MainVehicle);
                trailer.gameObject.SetActive(true);
                // Initialized with no ready callback; only the main vehicle's Initialize leads to
                // OnVehicleReady.
                trailer.Initialize((Action)null);
                trailers.Add(trailer);
                front = trailer;
                frontFactory = factory;
            }
            Trailers = trailers.ToArray();
        }

        private void OnVehicleReady()
        {
            // Set before the callbacks run, so a callback that subscribes again runs at once. The
            // copy lets the list be cleared before any callback runs.
            _isVehicleReady = true;

            Action[] callbacks = _vehicleReadyCallbacks.ToArray();
            _vehicleReadyCallbacks.Clear();
            foreach (Action callback in callbacks)
            {
                callback();
            }

            // Ready callbacks run before IsServiceReady turns true and before OnServiceReady is
            // raised.
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);

            // The instructor's station sees the trainee's station's machine, which this process drives, as its remote one
            if (_simulatorModes != null && _simulatorModes.IsInstructorMode())
            {
                // RemoteMotorVehicle is set, and OnRemoteVehicle raised, only when the helper
                // added to the main vehicle's model calls Arrived.
                MainVehicle.Model3D.AddComponent<RemoteVehicleHelper>().Arrived = remote =>
                {
                    RemoteMotorVehicle = remote;
                    OnRemoteVehicle?.Invoke();
                };
            }
        }

        private void Fail(int errorCode, string reason)
        {
            // Only logs and raises OnServiceFailed; IsServiceReady keeps its value and no state is
            // rolled back.
            Debug.LogError(ServiceName + " " + reason);
            OnServiceFailed?.Invoke(this, ServiceError.ERROR_SERVICE_INITIALIZATION, errorCode, reason);
        }

        #region Spawn

        private void SubscribeToSpawns()
        {
            if (_subscribedToSpawns)
            {
                return;
            }

            _signalBus.Subscribe<SpawnRequestedSignalByTransform>(OnSpawnRequestedByTransform);
            _signalBus.Subscribe<SpawnRequestedSignalByVectorQuaternion>(OnSpawnRequestedByVectorQuaternion);
            _subscribedToSpawns = true;
        }

        private void UnsubscribeFromSpawns()
        {
            if (!_subscribedToSpawns)
            {
                return;
            }

            _signalBus.Unsubscribe<SpawnRequestedSignalByTransform>(OnSpawnRequestedByTransform);
            _signalBus.Unsubscribe<SpawnRequestedSignalByVectorQuaternion>(OnSpawnRequestedByVectorQuaternion);
            _subscribedToSpawns = false;
        }

        private void OnSpawnRequestedByTransform(SpawnRequestedSignalByTransform signal)
        {
            Spawn(signal.Value.position, signal.Value.rotation);
        }

        private void OnSpawnRequestedByVectorQuaternion(SpawnRequestedSignalByVectorQuaternion signal)
        {
            Spawn(signal.Position, signal.Rotation);
        }

        private void Spawn(Vector3 position, Quaternion rotation)
        {
            // Before the vehicle is ready, or after FinalizeInScene, the request is logged and
            // lost, not queued.
            if (!_isVehicleReady)
            {
                Debug.LogWarning(ServiceName + " The vehicle is not ready: it cannot be placed at " + position);
                return;
            }

            // IsSpawning is true from before OnStartSpawn until every vehicle has physics again.
            IsSpawning = true;
            OnStartSpawn?.Invoke();

            // Three passes over every vehicle. All leave physics and start spawning before any is
            // moved, and all are moved before any finishes. Physics is turned back on for every
            // vehicle, even one that had it off before.
            foreach (IUserVehicle userVehicle in this)
            {
                if (userVehicle.PhysicsEnabled)
                {
                    userVehicle.DisablePhysics();
                }
                userVehicle.Dynamics.OnStartSpawn();
            }

            MainVehicle.SetPosition(position, rotation);
            // Each trailer gets the same position and rotation as the main vehicle.
            foreach (IUserVehicle trailer in Trailers)
            {
                trailer.SetPosition(position, rotation);
            }

            foreach (IUserVehicle userVehicle in this)
            {
                userVehicle.Dynamics.OnFinishSpawn();
                userVehicle.EnablePhysics();
            }

            IsSpawning = false;
            OnCompletedSpawn?.Invoke();
        }

        #endregion
    }
}
