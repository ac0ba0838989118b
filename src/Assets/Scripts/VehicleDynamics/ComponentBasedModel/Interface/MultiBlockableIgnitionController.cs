/*
 * Turns the key position into an ignition status that blocker objects can hold back. While any
 * blocker or the global flag is set, turning to Ignite yields Drive instead. OnStatusChanged fires
 * only when the resulting status differs.
 */
using System;
using System.Collections.Generic;

namespace VehicleDynamics
{
    public class MultiBlockableIgnitionController : IIgnitionControllerWithBlocker
    {
        private readonly HashSet<object> blockers = new HashSet<object>();
        private bool blocked;
        private bool hasStatus;

        public event Action<IgnitionState> OnStatusChanged;

        public IgnitionState Status { get; private set; } = IgnitionState.Off;

        public IgnitionState KeyStatus { get; private set; } = IgnitionState.Off;

        public bool IsBlocked => blocked || blockers.Count > 0;

        public void SetKeyStatus(IgnitionState newStatus)
        {
            KeyStatus = newStatus;
            // Example: with the key at Ignite and one registered blocker, the status is Drive.
            // Removing the blocker changes nothing until the next SetKeyStatus call delivers
            // Ignite.
            IgnitionState status = newStatus == IgnitionState.Ignite && IsBlocked ? IgnitionState.Drive : newStatus;
            // its first status is Off, where it starts, even with the key already turned
            if (!hasStatus)
            {
                hasStatus = true;
                OnStatusChanged?.Invoke(IgnitionState.Off);
            }
            if (status == Status)
                return;

            Status = status;
            OnStatusChanged?.Invoke(status);
        }

        public void SetBlocked(bool isBlocked)
        {
            blocked = isBlocked;
        }

        public void SetBlocked(object blocker, bool isBlocked)
        {
            // Adding the same blocker twice keeps one entry, so a single removal clears it.
            if (isBlocked)
                blockers.Add(blocker);
            else
                blockers.Remove(blocker);
        }
    }
}
