namespace VehicleDynamics {
    /// <summary>
    /// The speed control device of a vehicle (cruise control and speed limiter, see ISpeedControlDevice).
    /// </summary>
    public class SpeedControlDevice
    {
        public enum Mode
        {
            CruiseControl,
            SpeedLimiter,
        }

        public enum Status
        {
            Off,
            Preselected,
            Active,
        }
    }
}
