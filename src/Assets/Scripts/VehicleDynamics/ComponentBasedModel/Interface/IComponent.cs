/*
 * An empty marker interface; implementing it adds no members.
 */
namespace VehicleDynamics {
    public interface IComponent
    {
    }
}
