/*
 * Lets a component receive its Vehicle; VehicleInput and ExcavatorSideshiftBackhoe implement it.
 */
namespace VehicleDynamics {
    public interface IVehicleReliant
    {
        void SetVehicle(Vehicle vehicle);
    }
}
