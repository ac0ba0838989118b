/*
 * Holds lean values from the seat sensors, the inclinometer and direct input, a max speed, and a
 * write-only steer input.
 */
namespace VehicleDynamics {
    public interface IMotorcycleLean
    {
        float LeanBasedOnSeatSensors { get; set; }
        float LeanBasedOnInclinometer { get; set; }
        float LeanInput { get; set; }
        float MaxSpeed { get; set; }
        float SteerInput { set; }
    }
}
