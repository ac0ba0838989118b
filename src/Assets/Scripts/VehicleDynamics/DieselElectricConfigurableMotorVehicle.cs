/*
 * Assembles a diesel-electric motor vehicle by building its physics-side components itself,
 * without calling the base physics initializer. Size, transform, input, rigidbody, wheels, cargo,
 * throttle, engine and breakdown controller are registered and given the physics vehicle as
 * needed. The vehicle controller must be a VPDieselElectricController2, from which maximum speed
 * is read once and braking distance is recomputed per query. Fuel tank and sensors follow in
 * vehicle initialization, and Update advances the engine each frame. The suspension modifier is
 * set up only from the cargo of a vehicle placed behind.
 */
namespace VehicleDynamics
{
    using UnityEngine;
    using VehicleDynamics.Breakdown;
    using VehicleDynamics.Sensor;
    using VehiclePhysics;
    using VehiclePhysics.Specialized;

    public class DieselElectricConfigurableMotorVehicle : Vehicle
    {
        [SerializeField]
        SuspensionModifier suspensionModifier;

        private float maxSpeedInKmPerHour;
        private float theoricalBrakingDistanceInMeters;
        private SensorController sensorController;
        private FuelTank fuelTank;
        private Engine engine;
        private IBreakdownController breakDownController;

        private VPDieselElectricController2 vehicleController;

        public override float TheoricalBrakingDistanceInMeters()
        {
            // Recomputed from the diesel-electric controller on each call; the field only caches
            // the result.
            theoricalBrakingDistanceInMeters = Utils.TheoricalBrakingDistanceInMeters(vehicleController);
            return theoricalBrakingDistanceInMeters;
        }

        public override float MaxSpeedInKilometersPerHour()
        {
            return maxSpeedInKmPerHour;
        }

        protected override void InitVehiclePhysicsDependencyComponents()
        {
            // VPPIntegration must be on the VehicleBase GameObject, or this throws
            // NullReferenceException; its layer mask is handed to VehicleSize.
            VPPIntegration vppintegration = VehicleBase.GetComponent<VPPIntegration>();
            vehicleSize = new VehicleSize(VehicleBase, vppintegration.layerChanger.LayerMask);
            AddInteriorComponent(typeof(IVehicleSizeQuery), vehicleSize);

            vehicleTransform = new VehicleTransform();
            InjectVehiclePhysics((IVehiclePhysicsReliant)VehicleTransform);
            AddInteriorComponent(typeof(IVehicleTransform), vehicleTransform);

            vehicleInput = new VehicleInput();
            InjectVehiclePhysics(vehicleInput);
            AddInteriorComponent(typeof(IVehicleInput), vehicleInput);

            vehicleRigidbody = new VehicleRigidbody();
            InjectVehiclePhysics(vehicleRigidbody);
            AddInteriorComponent(typeof(IVehicleRigidbody), vehicleRigidbody);

            wheels = new Wheels();
            AddInteriorComponent(typeof(IWheels), wheels);
            AddToInternalDependencies(wheels);
            InjectVehiclePhysics(wheels);

            // Only active cargo managers are found, because includeInactive is not passed; the
            // result is registered as found.
            cargoManager = GetComponentInChildren<CargoManager>();
            AddInteriorComponent(typeof(ICargo), cargoManager);
            InjectVehiclePhysics(cargoManager, true);

            var throtle = new VehicleThrotle();
            AddInteriorComponent(typeof(IVehicleThrotle), throtle);
            InjectVehiclePhysics(throtle);

            // Throws InvalidCastException unless the physics vehicle is a
            // VPDieselElectricController2; maximum speed is read once here.
            vehicleController = (VPDieselElectricController2)vehicleBase;
            maxSpeedInKmPerHour = Utils.MaxSpeedInKmPerHour(vehicleController);

            engine = new Engine();
            AddInteriorComponent(typeof(IEngine), engine);
            AddToInternalDependencies(engine);
            InjectVehiclePhysics(engine);

            // Init is reached through a cast, so the controller found must derive from
            // BaseBreakdownController.
            breakDownController = GetComponentInChildren<IBreakdownController>(true);
            AddInteriorComponent(typeof(IBreakdownController), breakDownController);
            ((BaseBreakdownController)breakDownController).Init();
        }

        protected override void InitVehicleDependencyComponents()
        {
            base.InitVehicleDependencyComponents();

            // This initialization never calls suspensionModifier.Setup, so the modifier is
            // configured only when SetVehicleBehind finds cargo on the vehicle behind.
            fuelTank = GetComponentInChildren<FuelTank>(true);
            AddInteriorComponent(typeof(IFuelTank), fuelTank);
            InjectVehicle(fuelTank);

            sensorController = GetComponentInChildren<SensorController>(true);
            AddInteriorComponent(typeof(ISensorController), sensorController);
            InjectVehicle(sensorController);
        }

        /// <summary>
        /// Sets up the suspension with the cargo of the vehicle placed behind; a vehicle without
        /// ICargo leaves it unchanged.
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
        /// Requires engine to have been created during physics initialization, or this throws
        /// NullReferenceException.
        /// </summary>
        protected override void Update()
        {
            base.Update();
            engine.Update();
        }
    }
}
