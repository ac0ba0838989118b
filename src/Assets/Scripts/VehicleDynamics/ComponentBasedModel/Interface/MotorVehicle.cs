/*
 * During physics set-up, creates its own Engine and registers it as the interior IEngine, then
 * registers the breakdown controller found among its children. During vehicle set-up, it registers
 * the fuel tank and the sensor controller. Update ticks the engine after the base update, once the
 * vehicle is ready.
 */
using UnityEngine;
using VehicleDynamics.Breakdown;
using VehicleDynamics.Sensor;

namespace VehicleDynamics
{
    public class MotorVehicle : Vehicle
    {
        private float maxSpeedInKmPerHour;
        private Engine engine;

        public override float TheoricalBrakingDistanceInMeters()
        {
            return vehicleBase != null ? Utils.TheoricalBrakingDistanceInMeters(vehicleBase) : 0f;
        }

        public override float MaxSpeedInKilometersPerHour()
        {
            return maxSpeedInKmPerHour;
        }

        protected override void InitVehiclePhysicsDependencyComponents()
        {
            base.InitVehiclePhysicsDependencyComponents();

            // The max speed is computed once here from the physics vehicle, so
            // MaxSpeedInKilometersPerHour returns 0 before this step runs.
            maxSpeedInKmPerHour = Utils.MaxSpeedInKmPerHour(vehicleBase);

            engine = new Engine();
            AddInteriorComponent(typeof(IEngine), engine);
            AddToInternalDependencies(engine);
            InjectVehiclePhysics(engine);

            var breakdownController = GetComponentInChildren<BaseBreakdownController>(true);
            // The breakdown controller is registered even when none is found, but Init runs only
            // on one that exists.
            AddInteriorComponent(typeof(IBreakdownController), breakdownController);
            if (breakdownController != null)
                breakdownController.Init();
        }

        protected override void InitVehicleDependencyComponents()
        {
            base.InitVehicleDependencyComponents();

            var fuelTank = GetComponentInChildren<FuelTank>(true);
            AddInteriorComponent(typeof(IFuelTank), fuelTank);
            InjectVehicle(fuelTank, true);

            var sensorController = GetComponentInChildren<SensorController>(true);
            AddInteriorComponent(typeof(ISensorController), sensorController);
            InjectVehicle(sensorController);
        }

        protected override void Update()
        {
            base.Update();
            if (engine != null && IsReady())
                engine.Update();
        }
    }
}
