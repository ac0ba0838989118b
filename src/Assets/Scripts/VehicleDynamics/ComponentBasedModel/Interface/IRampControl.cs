/*
 * Controls a ramp that extends and retracts, reporting its State, position and motion flags. It
 * also supports blocking, a forced unblock, an input reset, and reports collisions and failed
 * retraction.
 */
using System;
using UnityEngine;

namespace VehicleDynamics
{
    public enum State
    {
        Retracted = 0,
        Extending = 1,
        Extended = 2,
        Retracting = 3,
        Inconsistent = 4
    }

    public interface IRampControl
    {
        void Extend();
        void Retract();
        State MainState { get; }
        float Position { get; }
        bool IsFullyRetracted { get; }
        bool IsFullyExtended { get; }
        bool IsBlocked { get; }
        bool IsMoving { get; }
        bool IsRetracting { get; }
        bool IsExtending { get; }
        void Block();
        void Unblock();
        void ForceUnblock();
        void ResetInputControl();
        Vector3 LocalPosition { get; }
        Quaternion LocalRotation { get; }
        bool IsColliding { get; }
        bool IsRetractingFailed { get; }

        /// <summary>
        /// Raised when a retraction fails; IsRetractingFailed reports the same condition as a flag
        /// that can be polled.
        /// </summary>
        event Action OnRetractingFailed;
    }


   
}
