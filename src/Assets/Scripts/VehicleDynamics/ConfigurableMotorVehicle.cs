/*
 * Extends the base physics and vehicle components into a configurable motor vehicle. It adds an
 * engine that Update advances every frame, a transfer controller from
 * TransferController.CreateIfPickup, and the breakdown controller. It then adds a fuel tank, a
 * sensor controller and a perception controller. Maximum speed is read once during physics
 * initialization, while braking distance is recomputed on every query. The serialized suspension
 * modifier is set up from this vehicle's cargo, and again from the cargo of any vehicle placed
 * behind.
 */
using VehicleDynamics.Breakdown;
using VehicleDynamics.Sensor;
using Zenject;
using TellaDor.Services;

namespace VehicleDynamics
{
    using UnityEngine;
    using VehiclePhysics;

    public class ConfigurableMotorVehicle : Vehicle
    {
        [SerializeField]
        SuspensionModifier suspensionModifier;

        private float maxSpeedInKmPerHour;
        private float theoricalBrakingDistanceInMeters;

        private SensorController sensorController;
        private FuelTank fuelTank;
        private SpeedControlDevice speedControl;
        private Engine engine;
        private TransferController transferController;
        private IBreakdownController breakDownController;

        [Inject]
        ICoroutineService coroutineService;        

        private VPVehicleController vehicleController;

        public override float TheoricalBrakingDistanceInMeters()
        {
            // Recomputed on every call from the vehicle controller; the field only keeps the last
            // result.
            theoricalBrakingDistanceInMeters = Utils.TheoricalBrakingDistanceInMeters(vehicleController);
            return theoricalBrakingDistanceInMeters;
        }

        public override float MaxSpeedInKilometersPerHour()
        {
            return maxSpeedInKmPerHour;
        }

        protected override void InitVehiclePhysicsDependencyComponents()
        {
            base.InitVehiclePhysicsDependencyComponents();

            // The cast throws InvalidCastException unless the physics vehicle is a
            // VPVehicleController; maximum speed is fixed from this single read.
            vehicleController = (VPVehicleController)vehicleBase;
            maxSpeedInKmPerHour = Utils.MaxSpeedInKmPerHour(vehicleController);

            engine = new Engine();
            AddInteriorComponent(typeof(IEngine), engine);
            AddToInternalDependencies(engine);
            InjectVehiclePhysics(engine);

            // Whatever CreateIfPickup returns for this vehicle is registered under ITransfer, with
            // no null check here.
            transferController = TransferController.CreateIfPickup(this);
            AddInteriorComponent(typeof(ITransfer), transferController);

            // The found controller must derive from BaseBreakdownController, or the cast used to
            // call Init throws InvalidCastException.
            breakDownController = GetComponentInChildren<IBreakdownController>(true);
            AddInteriorComponent(typeof(IBreakdownController), breakDownController);
            ((BaseBreakdownController)breakDownController).Init();            
        }

        protected override void InitVehicleDependencyComponents()
        {
            base.InitVehicleDependencyComponents();

            // Skipped when there is no cargo manager, leaving the suspension unconfigured until
            // SetVehicleBehind provides cargo.
            if (cargoManager != null)
            {
                suspensionModifier.Setup(VehicleBase, cargoManager);
            }            

            fuelTank = GetComponentInChildren<FuelTank>(true);
            AddInteriorComponent(typeof(IFuelTank), fuelTank);
            InjectVehicle(fuelTank);

            sensorController = GetComponentInChildren<SensorController>(true);
            AddInteriorComponent(typeof(ISensorController), sensorController);
            InjectVehicle(sensorController);

            // It has no sensors: it perceives nothing around it
            AddInteriorComponent(typeof(Perception.IVehiclePerceptionController), new BasicPerceptionController());
        }

        /// <summary>
        /// Calls Setup again with the cargo of the vehicle placed behind; when that vehicle has no
        /// ICargo, nothing changes here.
        /// </summary>
        public override void SetVehicleBehind(Vehicle v)
        {
            base.SetVehicleBehind(v);
            var cargo = v.GetInteriorComponent<ICargo>();
            if (cargo != null)
            {
                suspensionModifier.Setup(vehicleBase, cargo);
            }
        }

        /// <summary>
        /// engine must already exist from physics initialization, or this throws
        /// NullReferenceException.
        /// </summary>
        protected override void Update()
        {
            base.Update();
            engine.Update();
        }                
    }
}
