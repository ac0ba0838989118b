/*
 * Adds to the base components a diesel-electric vehicle controller, from which maximum speed is
 * read once and braking distance is recomputed per query. The vehicle also uses a cargo manager
 * taken from the interior registry, which is given the physics vehicle and configures the
 * serialized suspension modifier. The suspension is set up again with the cargo of any vehicle
 * placed behind.
 */
using UnityEngine;
using VehiclePhysics;
using VehiclePhysics.Specialized;

namespace VehicleDynamics
{

    public class DieselElectricConfigurableMotorVehicle2 : Vehicle
    {
        [SerializeField]
        SuspensionModifier suspensionModifier;

        private float maxSpeedInKmPerHour;
        private float theoricalBrakingDistanceInMeters;

        private VPDieselElectricController2 vehicleController;              

        public override float TheoricalBrakingDistanceInMeters()
        {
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
            // VPDieselElectricController2.
            vehicleController = (VPDieselElectricController2)vehicleBase;
            maxSpeedInKmPerHour = Utils.MaxSpeedInKmPerHour(vehicleController);
            // The cargo manager is looked up in the interior registry by its concrete type rather
            // than searched among children, then given the physics vehicle.
            cargoManager = this.GetInteriorComponent<CargoManager>();
            InjectVehiclePhysics(cargoManager, true);
        }

        protected override void InitVehicleDependencyComponents()
        {
            base.InitVehicleDependencyComponents();

            // When the lookup found no cargo manager, the suspension stays unconfigured until
            // SetVehicleBehind supplies cargo.
            if(cargoManager != null)
            {
                suspensionModifier.Setup(VehicleBase, cargoManager);
            }
        }

        public override void SetVehicleBehind(Vehicle v)
        {
            base.SetVehicleBehind(v);
            var cargo = v.GetInteriorComponent<ICargo>();
            if(cargo != null)
            {
                suspensionModifier.Setup(vehicleBase, cargo);
            }
        }
    }
}
