namespace VehicleDynamics {
    /// <summary>
    /// The engine speed control of a machine's hydraulics (see IHydraulicRPMControl): its power mode.
    /// </summary>
    public class HydraulicRPMControl
    {
        public enum Mode
        {
            Economy,
            Standard,
            Power,
        }
    }
}
