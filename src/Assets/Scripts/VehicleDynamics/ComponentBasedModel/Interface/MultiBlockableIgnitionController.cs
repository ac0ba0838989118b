using System;
using System.Collections.Generic;

namespace VehicleDynamics
{
    /// <summary>
    /// The ignition of a machine, which several parts can block at once (the seat belt, the parking brake...): each
    /// blocker sets its own block, and the ignition is blocked while any of them, or the block set with no blocker,
    /// holds. The key status is the key's position; the ignition status follows the key, except that a blocked ignition
    /// does not ignite (it stays in Drive). Whoever listens hears the first status that the key gives and every change.
    /// </summary>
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
            IgnitionState status = newStatus == IgnitionState.Ignite && IsBlocked ? IgnitionState.Drive : newStatus;
            if (hasStatus && status == Status)
                return;

            hasStatus = true;
            Status = status;
            OnStatusChanged?.Invoke(status);
        }

        public void SetBlocked(bool isBlocked)
        {
            blocked = isBlocked;
        }

        public void SetBlocked(object blocker, bool isBlocked)
        {
            if (isBlocked)
                blockers.Add(blocker);
            else
                blockers.Remove(blocker);
        }
    }
}
