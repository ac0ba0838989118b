/*
 * A single read-write Stopped flag for the emergency stop.
 */
namespace VehicleDynamics{
	public interface IEmergencyStop
	{
		bool Stopped { get; set; }
	}
}
