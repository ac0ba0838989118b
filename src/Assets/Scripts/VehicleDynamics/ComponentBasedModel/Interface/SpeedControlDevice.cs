namespace VehicleDynamics {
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
