/*
 * Adds to the ignition controller a block switch that takes the requesting object along with the
 * flag.
 */
namespace VehicleDynamics
{
    public interface IIgnitionControllerWithBlocker : IIgnitionController
    {
        void SetBlocked(object blocker, bool isBlocked);
    }
}
