/*
 * Assembles a bulldozer from interior components on top of the base ones. The physics side adds an
 * engine, the serialized gearbox, a Bulldozer object and an inclinometer. The vehicle side adds
 * ignition, fuel tank, blade, ripper, sensors and a rabbit-turtle control. Braking distance and
 * maximum speed are fixed constants rather than values read from a controller.
 */
using VehicleDynamics.Breakdown;
using VehicleDynamics.Sensor;

namespace VehicleDynamics
{
    using UnityEngine;
    using VehiclePhysics;

    public class BulldozerVehicle : Vehicle
    {
        [SerializeField]
        GearboxController gearboxController;

        protected override void InitVehiclePhysicsDependencyComponents()
        {
            base.InitVehiclePhysicsDependencyComponents();
            
            // The engine is kept only as a local here; it stays reachable through the interior
            // registry and the internal dependencies.
            var engine = new Engine();
            AddInteriorComponent(typeof(IEngine), engine);
            AddToInternalDependencies(engine);
            InjectVehiclePhysics(engine);            
            

            // The serialized gearbox receives the physics vehicle before being registered as
            // IGearbox and added to the internal dependencies.
            InjectVehiclePhysics(gearboxController);
            AddInteriorComponent(typeof(IGearbox), gearboxController);
            AddToInternalDependencies(gearboxController);

            // A new Bulldozer is registered under IBulldozer and given the physics vehicle.
            var bulldozer = new Bulldozer();
            AddInteriorComponent(typeof(IBulldozer), bulldozer);
            InjectVehiclePhysics(bulldozer);

            var inclinometerController = GetComponentInChildren<InclinometerController>(true);
            AddInteriorComponent(typeof(IInclinometer), inclinometerController);
            InjectVehiclePhysics(inclinometerController);
        }        

        protected override void InitVehicleDependencyComponents()
        {
            base.InitVehicleDependencyComponents();
            var ignitionController = new MultiBlockableIgnitionController();
            AddInteriorComponent(typeof(IIgnitionController), ignitionController);
            AddInteriorComponent(typeof(IIgnitionControllerWithBlocker), ignitionController);
            InjectVehicle(ignitionController);

            var fuelTank = GetComponentInChildren<FuelTank>(true);
            AddInteriorComponent(typeof(IFuelTank), fuelTank);
            InjectVehicle(fuelTank);

            // The blade and ripper factories get this vehicle, and their results are registered as
            // returned, with no null check here.
            var machineryBlade = MachineryBlade.CreateIfMachineryBlade(this);
            AddInteriorComponent(typeof(IMachineryBlade), machineryBlade);

            var ripper = Ripper.CreateIfRipper(this);
            AddInteriorComponent(typeof(IRipper), ripper);

            var sensorController = GetComponentInChildren<SensorController>(true);
            AddInteriorComponent(typeof(ISensorController), sensorController);
            InjectVehicle(sensorController);

            // Includes inactive children when searching, and the control found is given the
            // vehicle rather than the physics vehicle.
            var rabbitTurtle = GetComponentInChildren<BulldozerRabbitTurtleControl>(true);
            AddInteriorComponent(typeof(IRabbitTurtleControl), rabbitTurtle);
            InjectVehicle(rabbitTurtle);
        }

        /// <summary>
        /// Constant values that do not depend on the vehicle controller: braking distance is always
        /// 2 m and maximum speed is always 1 km/h.
        /// </summary>
        public override float TheoricalBrakingDistanceInMeters()
        {
            return 2f;
        }

        public override float MaxSpeedInKilometersPerHour()
        {
            return 1f;
        }
    }
}
