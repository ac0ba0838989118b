namespace VehicleDynamics {
    /// <summary>
    /// The brake assistant of a vehicle (see IBrakeAssistantDevice): its status and the colour of its warning.
    /// </summary>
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
