namespace VehicleDynamics {
    /// <summary>
    /// The state machine of a gearbox (see IGearStateMachine): the events that move it to the next gear.
    /// </summary>
    public class GearboxStateMachine
    {
        public enum Event
        {
            GearUp,
            GearDown,
        }
    }
}
