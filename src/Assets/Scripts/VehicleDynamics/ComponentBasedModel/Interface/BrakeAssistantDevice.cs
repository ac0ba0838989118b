namespace VehicleDynamics {
    public class BrakeAssistantDevice
    {
        public enum Status
        {
            None,
            Off,
            On,
        }

        public enum Mode
        {
            None,
            DEFAULT,
            GREEN,
            YELLOW,
            ORANGE,
            RED,
        }
    }
}
