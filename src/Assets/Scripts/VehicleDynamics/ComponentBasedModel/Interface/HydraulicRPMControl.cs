/*
 * Nests the Mode enum with three settings: Economy, Standard and Power.
 */
namespace VehicleDynamics {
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
