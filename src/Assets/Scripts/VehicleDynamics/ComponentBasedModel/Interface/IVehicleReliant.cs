namespace VehicleDynamics {
    /// <summary>
    /// A part of the machine that needs its Vehicle (and the interior components registered before it).
    /// The Vehicle calls SetVehicle once its interior components are registered.
    /// </summary>
    public interface IVehicleReliant
    {
        void SetVehicle(Vehicle vehicle);
    }
}
