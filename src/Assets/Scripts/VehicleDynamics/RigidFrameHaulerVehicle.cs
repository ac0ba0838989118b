/*
 * Assembles the hauler's interior components in the two phases the Vehicle base drives. The first
 * phase builds what needs only the VPP vehicle; the second builds what also needs the Vehicle
 * itself. Brakes and auto speed are created in the first phase but receive their Vehicle in the
 * second, so the order of the base calls matters. Each frame it then ticks the engine, auto speed
 * and limiter after the base update.
 */
using VehicleDynamics.Breakdown;
using VehicleDynamics.Sensor;
using VehiclePhysics.Specialized;

namespace VehicleDynamics
{
    // A rigid-frame hauler on VPP's diesel-electric controller: its engine, its brakes (parking, load-dump, service and
    // retarder), its auto speed (cruise and retarder) and its safety speed limiter, which follows its dump body
    public class RigidFrameHaulerVehicle : Vehicle
    {
        private VPDieselElectricController vehicleController;
        private Engine engine;
        private RigidFrameHaulerBrakes brakes;
        private AutoSpeedMode autoSpeedMode;
        private SafetySpeedLimiter safetySpeedLimiter;

        public override float TheoricalBrakingDistanceInMeters()
        {
            // Computed by the shared helper from the diesel-electric controller.
            return Utils.TheoricalBrakingDistanceInMeters(vehicleController);
        }

        public override float MaxSpeedInKilometersPerHour()
        {
            return vehicleController.forwardSpeedLimitKph;
        }

        protected override void InitVehiclePhysicsDependencyComponents()
        {
            base.InitVehiclePhysicsDependencyComponents();
            // The vehicle base must be a VPDieselElectricController, or this cast throws.
            vehicleController = (VPDieselElectricController)vehicleBase;

            vehicleInput = new VehicleInput();
            InjectVehiclePhysics(vehicleInput);
            AddInteriorComponent(typeof(IVehicleInput), vehicleInput);

            engine = new Engine();
            AddInteriorComponent(typeof(IEngine), engine);
            AddToInternalDependencies(engine);
            InjectVehiclePhysics(engine);

            // Searched in children, inactive ones included. Init is called through
            // BaseBreakdownController, so the controller found must derive from it.
            var breakDownController = GetComponentInChildren<IBreakdownController>(true);
            AddInteriorComponent(typeof(IBreakdownController), breakDownController);
            ((BaseBreakdownController)breakDownController).Init();

            brakes = new RigidFrameHaulerBrakes();
            InjectVehiclePhysics(brakes);
            AddInteriorComponent(typeof(IRigidFrameHaulerBrakes), brakes);
            autoSpeedMode = new AutoSpeedMode();
            InjectVehiclePhysics(autoSpeedMode);
            AddInteriorComponent(typeof(IAutoSpeedMode), autoSpeedMode);
        }

        protected override void InitVehicleDependencyComponents()
        {
            base.InitVehicleDependencyComponents();
            var fuelTank = GetComponentInChildren<FuelTank>(true);
            AddInteriorComponent(typeof(IFuelTank), fuelTank);
            InjectVehicle(fuelTank);
            var sensorController = GetComponentInChildren<SensorController>(true);
            AddInteriorComponent(typeof(ISensorController), sensorController);
            InjectVehicle(sensorController);

            // The brakes block the ignition: it is the vehicle's own, here before them
            var ignition = new MultiBlockableIgnitionController();
            // The same instance is registered under both interfaces, so whatever blocks the
            // ignition and whatever reads it share one state.
            AddInteriorComponent(typeof(IIgnitionController), ignition);
            AddInteriorComponent(typeof(IIgnitionControllerWithBlocker), ignition);
            InjectVehicle(brakes);
            InjectVehicle(autoSpeedMode);
            // The dumper is looked up once, when the limiter is built, so it must already be
            // registered at this point.
            safetySpeedLimiter = new SafetySpeedLimiter(GetInteriorComponent<IDumper>());
            InjectVehiclePhysics(safetySpeedLimiter);
            AddInteriorComponent(typeof(ISafetySpeedLimiter), safetySpeedLimiter);
        }

        protected override void Update()
        {
            base.Update();
            // These are created with new rather than attached as components, so they get their
            // per-frame tick only from here.
            engine.Update();
            autoSpeedMode.Update();
            safetySpeedLimiter.Update();
        }
    }
}
