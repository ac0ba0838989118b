/*
 * Lets callers switch a component's physics simulation on or off through a single flag.
 */
namespace VehicleDynamics.AGX
{
    public interface IAlgoryxPhysicsEnabler
    {
        void EnablePhysics(bool enabled);
    }
}
