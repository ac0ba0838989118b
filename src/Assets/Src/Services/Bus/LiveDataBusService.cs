/*
 * Scene service that fills a data bus from the running simulation. On scene start it waits for the
 * vehicle to be ready, then builds its writers. These are every concrete ComponentWriter subtype
 * in the writers' assembly, plus a fixed set of input, door, time, cargo, passenger, environment,
 * traffic and light writers. Each frame, Update has every writer write. A writer that throws is
 * logged and dropped for the rest of the scene. Reads and subscriptions pass straight to the inner
 * DataBus. FinalizeInScene disposes the writers and marks the service not ready.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TellaDor.Services.Bus;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services
{
    public class LiveDataBusService : MonoService, IDataBusService, ISceneService
    {
        /// <summary>
        /// Holds all values and subscriptions; this service adds only the writers that feed it.
        /// </summary>
        private readonly DataBus bus = new DataBus();
        private readonly List<IBusWriter> writers = new List<IBusWriter>();

        [Inject] private IVehicleService vehicleService;
        [Inject] private IInputService inputService;
        [Inject] private ExerciseTimeManager timeManager;
        [InjectOptional] private IDeformableTerrainsOperationsService deformableTerrains;
        [InjectOptional] private EnvironmentService.IEnvironmentService environmentService;
        [InjectOptional] private ITrafficService trafficService;
        [Inject] private TellaDor.Configuration.IConfiguration configuration;
        [Inject] private IContextService contextService;
        [InjectOptional] private IVehicleLightsController lightsController;
        [InjectOptional] private Passengers.IPassengersService passengersService;

        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            // Writers are built only once the vehicle exists, since some, such as the machinery
            // input writer, read from the main vehicle.
            vehicleService.SubscribeVehicleReady(CreateWriters);
        }

        public void FinalizeInScene()
        {
            writers.ForEach(writer => writer.Dispose());
            writers.Clear();
            IsServiceReady = false;
        }

        public void OnExerciseEndInScene()
        {
        }

        private void CreateWriters()
        {
            foreach (Type writerType in typeof(IBusWriter).Assembly.GetTypes().Where(IsComponentWriter))
            {
                // Each found type must expose a public static CreateWithFirstFound, possibly
                // declared on a base class. Otherwise create is null and the Invoke call throws.
                MethodInfo create = writerType.GetMethod("CreateWithFirstFound", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
                // A factory may return null, which Add ignores, so an absent component simply
                // yields no writer.
                Add((IBusWriter)create.Invoke(null, new object[] { this, vehicleService }));
            }

            Add(VehicleInputWriter.Create(this, vehicleService, inputService));
            Add(MachineryInputWriter.Create(this, vehicleService.MainVehicle.Dynamics, inputService));
            Add(DoorsWriter.Create(this, vehicleService));
            Add(TimeWriter.Create(this, timeManager));
            // The cargo and passengers writers receive their service even when it was not injected
            // and is null.
            Add(SceneryCargoManagerWriter.Create(this, deformableTerrains));
            // Writers for optional services that are missing are not created at all.
            if (environmentService != null) Add(EnvironmentWriter.Create(this, environmentService));
            if (trafficService != null) Add(TrafficWriter.Create(this, trafficService, configuration, contextService));
            Add(PassengersWriter.Create(this, passengersService));
            if (lightsController != null)
            {
                Add(LightsWriter.Create(this, lightsController));
                Add(ExtendedLightsWriter.Create(this, vehicleService, lightsController));
            }

            UnityEngine.Debug.Log("LiveDataBusService " + writers.Count + " writers: " + string.Join(", ", writers.Select(writer => writer.GetType().Name)));
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        private static bool IsComponentWriter(Type type)
        {
            // Walks up the base chain, because a writer may derive from ComponentWriter through
            // intermediate classes.
            for (Type baseType = type.BaseType; baseType != null; baseType = baseType.BaseType)
            {
                if (baseType.IsGenericType && baseType.GetGenericTypeDefinition() == typeof(ComponentWriter<,>))
                {
                    // Abstract types are excluded, since they cannot be created.
                    return !type.IsAbstract && typeof(IBusWriter).IsAssignableFrom(type);
                }
            }

            return false;
        }

        private void Add(IBusWriter writer)
        {
            if (writer != null)
            {
                writers.Add(writer);
            }
        }

        private void Update()
        {
            // Iterates over a copy so that a failing writer can be removed from the list inside
            // the loop.
            foreach (IBusWriter writer in writers.ToArray())
            {
                try
                {
                    writer.Write();
                }
                catch (Exception e)
                {
                    // Only the exception message is logged; the writer is then removed and never
                    // retried.
                    UnityEngine.Debug.LogError("LiveDataBusService " + writer.GetType().Name + " stops writing: " + e.Message);
                    writers.Remove(writer);
                }
            }
        }

        public void Write(DataBusKey key, object value) => bus.Write(key, value);

        public bool TryRead(DataBusKey key, out DataBusObject data) => bus.TryRead(key, out data);

        public void SubscribeOnChangeValue(DataBusKey key, Action<DataBusObject> callback) => bus.SubscribeOnChangeValue(key, callback);

        public void UnsubscribeOnChangeValue(DataBusKey key, Action<DataBusObject> callback) => bus.UnsubscribeOnChangeValue(key, callback);

        public void SubscribeOnWriteValue(DataBusKey key, Action<DataBusObject> callback) => bus.SubscribeOnWriteValue(key, callback);

        public void UnsubscribeOnWriteValue(DataBusKey key, Action<DataBusObject> callback) => bus.UnsubscribeOnWriteValue(key, callback);
    }
}
