/*
 * Two levels, strict or relaxed, for a sleep check.
 */
namespace VehicleDynamics
{
    public enum SleepCriteria
    {
        Strict = 0,
        Relaxed = 1
    }
}
