/*
 * Exposes a power train's output rpm as a read-only value.
 */
namespace VehicleDynamics.Input
{
	public interface IAGXSimplePowrTrainManager
	{
		float outputRpm { get; }
	}
}
