namespace VehicleDynamics {
    /// <summary>
    /// The hydraulic priority modes of an excavator (see IExcavatorPriorityModes): which movement gets the flow first.
    /// </summary>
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
