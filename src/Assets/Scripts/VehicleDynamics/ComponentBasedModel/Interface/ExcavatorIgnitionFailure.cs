/*
 * Wraps the enum of causes an excavator ignition failure can carry.
 */
namespace VehicleDynamics {
    public class ExcavatorIgnitionFailure
    {
        public enum Cause
        {
            EnabledAccelerator,
            EnabledAutoIdle,
            UnlockedHydraulics,
        }
    }
}
