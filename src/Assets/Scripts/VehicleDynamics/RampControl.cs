/*
 * Runs the ramp as a small state machine. Extend and Retract only set a moving state; FixedUpdate
 * then moves Position between 0 and 1 at speed per second and slides the ramp along local x by up
 * to length. At either end it settles into Extended or Retracted. A blocked ramp fires
 * OnRetractingFailed instead of retracting, and the failure flag stays set until ForceUnblock or
 * ResetInputControl.
 */
using System;
using UnityEngine;

namespace VehicleDynamics
{
    // The wheelchair ramp at the bus's back door: it slides out and in at its speed; a blocked ramp refuses to retract.
    public class RampControl : MonoBehaviour, IRampControl
    {
        [SerializeField] private Transform ramp;
        [SerializeField] private float speed = 0.5f;
        [SerializeField] private float length = 1.2f;

        /// <summary>
        /// Captured in Awake as the pose at Position 0; every movement is an offset from it.
        /// </summary>
        private Vector3 retractedPosition;

        public State MainState { get; private set; }
        public float Position { get; private set; }
        public bool IsFullyRetracted => MainState == State.Retracted;
        public bool IsFullyExtended => MainState == State.Extended;
        public bool IsBlocked { get; private set; }
        public bool IsMoving => IsRetracting || IsExtending;
        public bool IsRetracting => MainState == State.Retracting;
        public bool IsExtending => MainState == State.Extending;
        public Vector3 LocalPosition => ramp.localPosition;
        public Quaternion LocalRotation => ramp.localRotation;
        public bool IsColliding => false;
        public bool IsRetractingFailed { get; private set; }

        public event Action OnRetractingFailed;

        private void Awake()
        {
            retractedPosition = ramp.localPosition;
        }

        public void Extend()
        {
            if (!IsFullyExtended)
                MainState = State.Extending;
        }

        public void Retract()
        {
            // A refused retract leaves the state as it was, so an extending ramp keeps extending.
            if (IsBlocked)
            {
                IsRetractingFailed = true;
                OnRetractingFailed?.Invoke();
                return;
            }
            if (!IsFullyRetracted)
                MainState = State.Retracting;
        }

        public void Block()
        {
            IsBlocked = true;
        }

        public void Unblock()
        {
            IsBlocked = false;
        }

        public void ForceUnblock()
        {
            IsBlocked = false;
            IsRetractingFailed = false;
        }

        public void ResetInputControl()
        {
            IsRetractingFailed = false;
        }

        private void FixedUpdate()
        {
            if (!IsMoving)
                return;
            // With speed 0.5 and length 1.2, a 0.02 s step moves Position by 0.01 and the ramp by
            // 0.012; full travel takes 2 s.
            Position = Mathf.Clamp01(Position + (IsExtending ? speed : -speed) * Time.fixedDeltaTime);
            ramp.localPosition = retractedPosition + Vector3.right * (Position * length);
            if (Position >= 1f)
                MainState = State.Extended;
            else if (Position <= 0f)
                MainState = State.Retracted;
        }
    }
}
