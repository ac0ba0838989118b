/*
 * Holds a normalized throttle value that callers can read and write.
 */
namespace VehicleDynamics {
    public interface IThrotle
    {
        float NormalizedThrotle { get; set; }
    }
}
