/*
 * Sets the normalized steering and its effectiveness and reports the current steer.
 */
namespace VehicleDynamics {
    public interface ISteer
    {
        float NormalizedSteer { get; set; }
        float Effectiveness { get; set; }
        float CurrentSteer { get; }
    }
}
