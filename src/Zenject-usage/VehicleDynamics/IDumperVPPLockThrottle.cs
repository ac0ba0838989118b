/*
 * The throttle lock is exposed both as a settable property and through LockThrottle.
 */
namespace VehicleDynamics{
	public interface IDumperVPPLockThrottle {
		bool IsThrottleLocked { get; set; }
		void LockThrottle(bool locked);
	}
}
