/*
 * Nests the Event enum with two gear-shift events, up and down.
 */
namespace VehicleDynamics {
    public class GearboxStateMachine
    {
        public enum Event
        {
            GearUp,
            GearDown,
        }
    }
}
