/*
 * Drives a lifter through normalized speed commands for lift, tilt, side, shift and fork opening.
 * It reports the resulting positions, loaded mass, hydraulic effectiveness, per-axis activity
 * flags and ground contact.
 */
namespace VehicleDynamics
{
    public interface ILifter
    {
        float NormalizedLifterSpeedCmd { get; set; }
        float NormalizedTiltSpeedCmd { get; set; }
        float NormalizedSideSpeedCmd { get; set; }
        float NormalizedLiftValue { get; }
        float NormalizedShiftSpeedCmd { get; set; }
        float NormalizedOpenForkSpeedCmd { get; set; }
        float NormalizedLiftSpeed { get; }
        float LiftValue { get; }
        float TiltValue { get; }
        float SideShiftValue { get; }
        float ForwardShiftValue { get; }
        float MassLoaded { get; }
        float HydraulicEffectiveness { get; set; }
        bool IsMoving { get; }
        bool IsLifting { get; }
        bool IsTouchingGround { get; }
        bool IsLiftActive { get; }
        bool IsSideActive { get; }
        bool IsTiltActive { get; }
        bool IsShiftActive { get; }
        void SetForkSeparation(int _index);
        void SetSideLocked(bool b);
        /// <summary>
        /// Takes one flag that covers every motion, whereas SetSideLocked takes a flag for the side
        /// motion only.
        /// </summary>
        void LockAnyMovement(bool islocked);
    }
}
