/*
 * Combines cruise control and a speed limiter in one device, with a mode and a status that each
 * have a change event. Callers feed pedal and retarder lever state from other systems, preselect,
 * and activate using either the current or the memorized speed as the target. They then raise or
 * lower the cruise speed or the limit in single or long and continuous steps, and can deactivate
 * the device.
 */
using System;

namespace VehicleDynamics {

    public interface ISpeedControlDevice
    {
        SpeedControlDevice.Mode CurrentMode { get; }
        SpeedControlDevice.Status CurrentStatus { get; }

        bool IsPreselected { get; }
        bool IsActive { get; }
        bool IsCruiseControlEnabled { get; }
        bool IsSpeedLimiterEnabled { get; }
        bool IsCruiseControlActive { get; }
        bool IsSpeedLimiterActive { get; }
        float TargetSpeedInKmH { get; }
        float SpeedLimit { get; }
        float CruiseSpeed { get; }

        event Action OnModeChanged;
        event Action OnStatusChanged;

        /// <summary>
        /// Takes throttle, brake and clutch pedal values plus the retarder lever state from other
        /// systems in a single call.
        /// </summary>
        void SetOtherSystemsInput(float throttlePedal, float brakePedal, float clutchPedal, bool retarderLever);

        void SetCruiseControlEnabled(bool enabled);
        void SetSpeedLimiterEnabled(bool enabled);

        void Preselect();
        void ActiveAndSetMemorizedSpeedAsSpeedLimit();
        void ActiveAndSetCurrentSpeedAsSpeedLimit();
        void ActiveAndSetMemorizedSpeedAsCruiseSpeed();
        void ActiveAndSetCurrentSpeedAsCruiseSpeed();
        void Deactive();

        /// <summary>
        /// A flag that can be polled, with a matching event, for attempts to go faster than the
        /// speed limit.
        /// </summary>
        bool IsTriyingMoveFasterThanSpeedLimit { get; }
        event Action OnTryingMoveFasterThanSpeedLimit;

        void IncreaseSpeedLimit();
        void LongIncreaseSpeedLimit();
        void DecreaseSpeedLimit();
        void LongDecreaseSpeedLimit();
        void IncreaseCruiseSpeed();
        void ContinuousIncreaseCruiseSpeed();
        void DecreaseCruiseSpeed();
        void ContinuousDecreaseCruiseSpeed();
    }
}
