/*
 * Adds boom and bucket positions to the shared wheel loader wrapper contract.
 */
namespace VehicleDynamics
{
    public interface IMachineryBlade :IWheelLoaderWrapperBase  
    {
        float BoomPosition { get; }
        float BucketPosition { get; }
    }
}
