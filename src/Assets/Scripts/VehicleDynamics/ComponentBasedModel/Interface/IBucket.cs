/*
 * Reports whether a bucket is currently in its unloading position.
 */
namespace VehicleDynamics.AGX
{
    public interface IBucket
    {
        bool IsUnloadingPosition { get; }
    }
}
