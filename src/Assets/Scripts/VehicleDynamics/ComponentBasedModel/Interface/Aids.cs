/*
 * Holds only flags: other components read the derived properties, while the setters and toggles
 * change state without raising events.
 */
using UnityEngine;

namespace VehicleDynamics
{
    // The driving aids' switches (ABS, ESP, ASR) and the differential lock: a system works while the vehicle has it
    // (enabled) and the driver has it on (active); the ABS also while it is not blocked.
    public class Aids : MonoBehaviour, IAids
    {
        [SerializeField] private bool absEnabled = true;
        [SerializeField] private bool espEnabled = true;
        [SerializeField] private bool asrEnabled = true;

        /// <summary>
        /// Driver switches start on, so an enabled system works from the start; the ABS block and
        /// the differential lock start off.
        /// </summary>
        private bool absActive = true, espActive = true, asrActive = true, absBlocked, differentialLock;

        public bool IsAbsActive => absEnabled && absActive && !absBlocked;
        public bool IsAbsEnabled => absEnabled;
        /// <summary>
        /// Engaged ABS further requires AbsInput, which only SetAbsInput changes.
        /// </summary>
        public bool IsAbsEngaged => IsAbsActive && AbsInput;
        public bool AbsInput { get; private set; }
        public bool IsDifferentialLockActive => differentialLock;
        public bool IsEspActive => espEnabled && espActive;
        public bool IsEspEnabled => espEnabled;
        /// <summary>
        /// ESP and ASR have no input of their own, so engaged equals active.
        /// </summary>
        public bool IsEspEngaged => IsEspActive;
        public bool IsAsrActive => asrEnabled && asrActive;
        public bool IsAsrEnabled => asrEnabled;
        public bool IsAsrEngaged => IsAsrActive;

        public void SetAbsInput(bool input) => AbsInput = input;
        public void SetAbsActive(bool active) => absActive = active;
        public void SetAbsEnabled(bool enable) => absEnabled = enable;
        public void SetBlockedAbs(bool isBlocked) => absBlocked = isBlocked;

        /// <summary>
        /// Flips only the driver switch but returns the effective state: with absEnabled false it
        /// returns false even when the switch is now on.
        /// </summary>
        public bool ToggleAbs()
        {
            absActive = !absActive;
            return IsAbsActive;
        }

        public void SetDifferentialLockActive(bool active) => differentialLock = active;

        public bool ToggleDifferentialLock()
        {
            differentialLock = !differentialLock;
            // Unlike the other toggles, this returns the raw flag, as the lock has no enabled or
            // blocked condition.
            return differentialLock;
        }

        public void SetEspActive(bool active) => espActive = active;
        public void SetEspEnabled(bool enabled) => espEnabled = enabled;

        public bool ToggleEsp()
        {
            espActive = !espActive;
            return IsEspActive;
        }

        public void SetAsrActive(bool active) => asrActive = active;
        public void SetAsrEnabled(bool enabled) => asrEnabled = enabled;

        public bool ToggleAsr()
        {
            asrActive = !asrActive;
            return IsAsrActive;
        }

        public void ApplyParsedSettings(VehicleFactory.ParsedSettings parsedSettings)
        {
        }
    }
}
