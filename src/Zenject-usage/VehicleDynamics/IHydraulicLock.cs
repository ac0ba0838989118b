/*
 * A single read-write flag for whether the hydraulics are locked.
 */
namespace VehicleDynamics{
	public interface IHydraulicLock {
		bool IsLocked { get; set; }
	}
}
