/*
 * Holds a normalized throttle that can be locked and unlocked.
 */
namespace VehicleDynamics
{
    public interface IXEThrottle
    {
        float NormalizedThrottle { get; set; }

        void LockThrottle();
        void UnlockThrottle();
        bool IsThrottleLocked{ get; }

    }
}
