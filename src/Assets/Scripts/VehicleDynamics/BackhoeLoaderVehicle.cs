/*
 * Assembles a backhoe loader from interior components. Each part is either found on the object or
 * its children or created here, then registered under one or more interface types and given the
 * physics vehicle or the vehicle. Each of the three Init overrides calls its base first and then
 * adds its own parts. Update advances the engine created during physics initialization once per
 * frame, after the base update. Several parts are registered under two interfaces, so a lookup by
 * either interface gets the same instance.
 */
using VehicleDynamics.Breakdown;
using VehicleDynamics.Input;
using VehicleDynamics.Sensor;

namespace VehicleDynamics
{
    using UnityEngine;
    using VehiclePhysics;

    public class BackhoeLoaderVehicle : Vehicle
    {
        [SerializeField]
        ConfigurableAutomaticGearboxController gearboxController;

        [SerializeField]
        ExcavatorBackhoeSettings excavatorSettings;

        private float maxSpeedInKmPerHour;
        private Engine engine;
        private float theoricalBrakingDistanceInMeters;

        public override float TheoricalBrakingDistanceInMeters()
        {
            return theoricalBrakingDistanceInMeters;
        }

        public override float MaxSpeedInKilometersPerHour()
        {
            return maxSpeedInKmPerHour;
        }

        protected override void InitVehiclePhysicsDependencyComponents()
        {
            base.InitVehiclePhysicsDependencyComponents();

            // The true argument makes GetComponentInChildren also search inactive children, so a
            // disabled RabbitTurtleControl object is still found and registered.
            var rabbitTurtleControl = GetComponentInChildren<RabbitTurtleControl>(true);
            AddInteriorComponent(typeof(IRabbitTurtleControl), rabbitTurtleControl);
            InjectVehiclePhysics(rabbitTurtleControl, true);

            // The engine is kept in a field because Update calls engine.Update every frame. It
            // goes into the internal dependencies as well as the interior registry.
            engine = new Engine();
            AddInteriorComponent(typeof(IEngine), engine);
            AddToInternalDependencies(engine);
            InjectVehiclePhysics(engine);

            ExtendedBrakes extendedBrakes = new ExtendedBrakes();
            AddInteriorComponent(typeof(IExtendedBrakes), extendedBrakes);
            InjectVehiclePhysics(extendedBrakes);            

            // The breakdown controller is registered and then initialised through a cast to
            // BaseBreakdownController. A child that implements IBreakdownController but does not
            // derive from that class makes the cast throw InvalidCastException.
            var breakDownController = GetComponentInChildren<IBreakdownController>(true);
            AddInteriorComponent(typeof(IBreakdownController), breakDownController);
            ((BaseBreakdownController)breakDownController).Init();

            var inclinometerController = GetComponentInChildren<InclinometerController>(true);
            AddInteriorComponent(typeof(IInclinometer), inclinometerController);
            InjectVehiclePhysics(inclinometerController);
        }

        protected override void InitVehicleDependencyComponents()
        {
            base.InitVehicleDependencyComponents();
            // One ExcavatorSideshiftBackhoe, built from the serialized settings, is registered
            // under both IExcavatorSideshiftBackhoe and IExcavator, so both lookups share its
            // state.
            var excavatorSideshiftBackhoe = new ExcavatorSideshiftBackhoe(excavatorSettings);
            AddInteriorComponent(typeof(IExcavatorSideshiftBackhoe), excavatorSideshiftBackhoe);
            AddInteriorComponent(typeof(IExcavator), excavatorSideshiftBackhoe);
            InjectVehicle(excavatorSideshiftBackhoe, true);

            // The same ignition controller instance serves both IIgnitionController and
            // IIgnitionControllerWithBlocker, so blockers added through one interface affect
            // ignition seen through the other.
            var ignitionController = new MultiBlockableIgnitionController();
            AddInteriorComponent(typeof(IIgnitionController), ignitionController);
            AddInteriorComponent(typeof(IIgnitionControllerWithBlocker), ignitionController);
            InjectVehicle(ignitionController);

            // The serialized gearbox is given the physics vehicle before it is registered, and the
            // vehicle after it is registered.
            InjectVehiclePhysics(gearboxController);
            AddInteriorComponent(typeof(IGearbox), gearboxController);
            InjectVehicle(gearboxController);

            var fuelTank = GetComponentInChildren<FuelTank>(true);
            AddInteriorComponent(typeof(IFuelTank), fuelTank);
            InjectVehicle(fuelTank);

            var sensorController = GetComponentInChildren<SensorController>(true);
            AddInteriorComponent(typeof(ISensorController), sensorController);
            InjectVehicle(sensorController);

            // Each CreateIf factory receives this vehicle, and its result is registered as
            // returned, with no null check here.
            var wheelLoader = WheelLoader.CreateIfWheelLoader(this);
            AddInteriorComponent(typeof(IWheelLoader), wheelLoader);

            var backhoeLoader = BackhoeLoader.CreateIfBackhoeLoader(this);
            AddInteriorComponent(typeof(IBackhoeLoader), backhoeLoader);

            var stabilizers = Stabilizers.CreateIfVehicleHasStabilizers(this);
            AddInteriorComponent(typeof(IStabilizers), stabilizers);
        }

        protected override void InitComponentsWithoutDependencies()
        {
            base.InitComponentsWithoutDependencies();

            // GetComponent searches only this GameObject, not its children. The input is
            // registered only when present, so no IMachineryInput entry is added on vehicles
            // without one.
            var machineryInput = GetComponent<MachineryInput>();
            if(machineryInput != null)
            {
                AddInteriorComponent(typeof(IMachineryInput), machineryInput);
            }
        }

        /// <summary>
        /// Relies on InitVehiclePhysicsDependencyComponents having already created engine. If
        /// Update runs first, engine is null and the call throws NullReferenceException.
        /// </summary>
        protected override void Update()
        {
            base.Update();
            engine.Update();
        }
    }
}
