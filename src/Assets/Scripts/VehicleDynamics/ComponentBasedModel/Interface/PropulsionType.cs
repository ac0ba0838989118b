/*
 * Whether a vehicle moves on wheels or on tracks.
 */
namespace VehicleDynamics
{
    public enum PropulsionType
    {
        Wheels = 0,
        Tracks = 1
    }
}
