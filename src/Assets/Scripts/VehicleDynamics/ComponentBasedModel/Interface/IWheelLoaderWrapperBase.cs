/*
 * Base contract for lift and tilt: input setters plus the current inputs, positions and local
 * rotations.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public interface IWheelLoaderWrapperBase 
    {
        Quaternion LiftLocalRotation { get; }
        Quaternion TiltLocalRotation { get; }
        float LiftPosition { get; }
        float TiltPosition { get; }
        void SetLiftInput(float input);
        void SetTiltInput(float input);
        float LiftInput { get; }
        float TiltInput { get; } 
    }
}
