namespace VehicleDynamics {
    /// <summary>
    /// The ignition failure of an excavator (see IExcavatorIgnitionFailure): what keeps its engine from starting.
    /// </summary>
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
