/*
 * Exposes two speed limits, one for each state of the speed control flag.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public interface ISafetySpeedLimiter
    {
        float GetSpeedLimitWhenSpeedControlEnabled { get; }
        float GetSpeedLimitWhenSpeedControlDisabled { get; }
        bool IsSpeedControlEnabled { get; set; }
    }
}
