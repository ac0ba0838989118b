/*
 * Takes a steering input through a write-only SteerInput property.
 */
namespace VehicleDynamics {
    public interface IHandlebarController
    {
        float SteerInput { set; }
    }
}
