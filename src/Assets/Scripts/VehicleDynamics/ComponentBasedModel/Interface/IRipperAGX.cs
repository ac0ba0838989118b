using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// Drives ripper lift and tilt through normalized speed commands and reports their values,
    /// their activity and an input-blocking flag.
    /// </summary>
    public interface IRipperAGX 
    {
        float NormalizedRipperLiftSpeedCmd { get; set; }
        float NormalizedRipperTiltSpeedCmd { get; set; }
        float LiftValue { get; }
        float TiltValue { get; }
        bool IsRipperLiftActive { get; }
        bool IsRipperTiltActive { get; }
        bool InputsBlocked { get; set; }
    }
}
