/*
 * Looks up one vehicle component, or all of them, of a given reference type.
 */
namespace VehicleDynamics.ComponentBasedModel {
    public interface IContainer
    {
        T GetVehicleComponent<T>() where T : class;
        T[] GetVehicleComponents<T>() where T : class;
    }
}
