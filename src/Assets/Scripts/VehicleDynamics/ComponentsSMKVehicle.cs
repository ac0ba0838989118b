/*
 * Assembles a motor vehicle by building its physics-side components itself, without calling the
 * base physics initializer. Size, transform, input, rigidbody, wheels, cargo and throttle are
 * created and registered. The engine is taken from a child component rather than constructed, and
 * the breakdown controller is found and initialised. The engine child is also kept as an
 * EngineCraneComponent, so Reposition can tell it to reposition after the base move. Suspension is
 * set up from this vehicle's cargo and again from the cargo of a vehicle placed behind.
 */
using UnityEngine;
using VehicleDynamics.Breakdown;
using VehicleDynamics.Sensor;

namespace VehicleDynamics
{
    using VehiclePhysics;

    public class ComponentsSMKVehicle : Vehicle
    {
        [SerializeField]
        SuspensionModifier suspensionModifier;

        private float maxSpeedInKmPerHour;
        private float theoricalBrakingDistanceInMeters;
        private SensorController sensorController;
        private FuelTank fuelTank;
        private SpeedControlDevice speedControl;
        private EngineCraneComponent engineCraneComponent;
        private IBreakdownController breakDownController;
        private VPVehicleController vehicleController;

        public override float TheoricalBrakingDistanceInMeters()
        {
            // Recomputed from the vehicle controller on each call; the field only holds the latest
            // value.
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
            // NullReferenceException; its layer mask feeds VehicleSize.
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

            // Only active cargo managers are found here, because includeInactive is not passed.
            cargoManager = GetComponentInChildren<CargoManager>();
            AddInteriorComponent(typeof(ICargo), cargoManager);
            InjectVehiclePhysics(cargoManager, true);            

            var throtle = new VehicleThrotle();
            AddInteriorComponent(typeof(IVehicleThrotle), throtle);
            InjectVehiclePhysics(throtle);

            // Throws InvalidCastException unless the physics vehicle is a VPVehicleController;
            // maximum speed is computed once, here.
            vehicleController = (VPVehicleController)vehicleBase;
            maxSpeedInKmPerHour = Utils.MaxSpeedInKmPerHour(vehicleController);

            // The engine is the first child implementing IEngine, inactive ones included. It must
            // be an EngineCraneComponent, or the cast throws InvalidCastException. The same object
            // is stored for Reposition and registered as IEngine.
            IEngine engine = GetComponentInChildren<IEngine>(true);
            engineCraneComponent = (EngineCraneComponent)engine;
            AddInteriorComponent(typeof(IEngine), engine);            

            // The cast for Init requires the found controller to derive from
            // BaseBreakdownController.
            breakDownController = GetComponentInChildren<IBreakdownController>(true);
            AddInteriorComponent(typeof(IBreakdownController), breakDownController);
            ((BaseBreakdownController)breakDownController).Init();
        }

        protected override void InitVehicleDependencyComponents()
        {
            base.InitVehicleDependencyComponents();

            // Without a cargo manager, the modifier stays unconfigured until SetVehicleBehind
            // supplies cargo.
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
        }

        /// <summary>
        /// The base repositioning runs first, so the engine component is told to reposition only
        /// after the vehicle itself has moved. engineCraneComponent is null until physics
        /// initialization has run.
        /// </summary>
        public override void Reposition(Vector3 position, Quaternion rot)
        {
            base.Reposition(position, rot);
            engineCraneComponent.Reposition();
        }
    }
}
