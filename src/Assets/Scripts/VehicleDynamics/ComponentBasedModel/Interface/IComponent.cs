namespace VehicleDynamics {
    /// <summary>
    /// Marks a part of the machine that its Vehicle keeps among its interior components
    /// (engine, wheels, transform, rigidbody, input...), to be found with IVehicle.GetInteriorComponent.
    /// </summary>
    public interface IComponent
    {
    }
}
