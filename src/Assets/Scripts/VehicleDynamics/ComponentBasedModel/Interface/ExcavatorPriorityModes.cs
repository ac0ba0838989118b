/*
 * Wraps the enum of excavator priority modes: swing, boom or arm.
 */
namespace VehicleDynamics {
    public class ExcavatorPriorityModes
    {
        public enum Mode
        {
            Swing,
            Boom,
            Arm,
        }
    }
}
