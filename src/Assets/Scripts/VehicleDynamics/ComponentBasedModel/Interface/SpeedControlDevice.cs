/*
 * Runs a state machine with the states Off, Preselected and Active. Once SetVehiclePhysics hooks
 * Hold into the physics vehicle's before-update event, each tick reads the pedals and lets them
 * end cruise control. It raises the throttle while cruising and mirrors the limiter into the
 * physics controller. Activation stores its speed as the memorized one.
 */
using System;
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics {
    // The cruise control or speed limiter of the multifunction lever: preselected, then active at a speed. The cruise
    // control opens the throttle to hold its speed, until the brake is pressed; the limiter holds the vehicle under it.
    public class SpeedControlDevice : MonoBehaviour, ISpeedControlDevice, IVehiclePhysicsReliant
    {
        public enum Mode
        {
            CruiseControl,
            SpeedLimiter,
        }

        public enum Status
        {
            Off,
            Preselected,
            Active,
        }

        [SerializeField] private Mode mode = Mode.CruiseControl;
        [SerializeField] private float speedStep = 1f;
        [SerializeField] private float longSpeedStep = 10f;

        private VehicleBase vehicle;
        private IVehicleThrotle throtle;
        /// <summary>
        /// Last activated or adjusted target in km/h. It starts at 0, so activating from memory
        /// before any speed was set is ignored.
        /// </summary>
        private float memorizedSpeed;

        public Mode CurrentMode => mode;
        public Status CurrentStatus { get; private set; }

        public bool IsPreselected => CurrentStatus == Status.Preselected;
        public bool IsActive => CurrentStatus == Status.Active;
        public bool IsCruiseControlEnabled => mode == Mode.CruiseControl;
        public bool IsSpeedLimiterEnabled => mode == Mode.SpeedLimiter;
        public bool IsCruiseControlActive => IsActive && IsCruiseControlEnabled;
        public bool IsSpeedLimiterActive => IsActive && IsSpeedLimiterEnabled;
        public float TargetSpeedInKmH { get; private set; }
        public float SpeedLimit => IsSpeedLimiterEnabled ? TargetSpeedInKmH : 0f;
        public float CruiseSpeed => IsCruiseControlEnabled ? TargetSpeedInKmH : 0f;
        public bool IsTriyingMoveFasterThanSpeedLimit { get; private set; }

        public event Action OnModeChanged;
        public event Action OnStatusChanged;
        public event Action OnTryingMoveFasterThanSpeedLimit;

        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            vehicle = vehiclebase;
            vehicle.onBeforeUpdateBlocks += Hold;
        }

        private float Speed => vehicle != null ? vehicle.speed * 3.6f : 0f;

        private float Pedal(int input) => vehicle.data.Get(Channel.Input, input) / 10000f;

        // The pedals end the cruise control, as the driver takes over
        public void SetOtherSystemsInput(float throttlePedal, float brakePedal, float clutchPedal, bool retarderLever)
        {
            // Deactive turns Active into Preselected, so cruise control can be resumed later with
            // the memorized speed.
            if (IsCruiseControlActive && (brakePedal > 0f || clutchPedal > 0f || retarderLever))
                Deactive();
            bool faster = IsSpeedLimiterActive && throttlePedal > 0f && Speed >= TargetSpeedInKmH;
            // The event fires once on the rising edge, not on every tick while the driver keeps
            // pushing past the limit.
            if (faster && !IsTriyingMoveFasterThanSpeedLimit)
                OnTryingMoveFasterThanSpeedLimit?.Invoke();
            IsTriyingMoveFasterThanSpeedLimit = faster;
        }

        private void Hold()
        {
            // The throttle component is looked up lazily and cached; without one, the raw throttle
            // channel is read instead.
            throtle = throtle ?? GetComponentInParent<Vehicle>()?.GetInteriorComponent<IVehicleThrotle>();
            float pedal = throtle != null ? throtle.NormalizedThrotle : Pedal(InputData.Throttle);
            // The retarder is passed as off, so on this path only the brake and clutch end cruise
            // control.
            SetOtherSystemsInput(pedal, Pedal(InputData.Brake), Pedal(InputData.Clutch), false);
            if (IsCruiseControlActive)
                vehicle.data.Set(Channel.Input, InputData.Throttle, Utils.Float2ODBII(Mathf.Max(pedal, Mathf.Clamp01((TargetSpeedInKmH - Speed) / 5f)), 10000f));
            if (vehicle is VPVehicleController controller)
            {
                controller.speedControl.speedLimiter = IsSpeedLimiterActive;
                // Converted back from km/h; written even when the limiter is off.
                controller.speedControl.speedLimit = TargetSpeedInKmH / 3.6f;
            }
        }

        public void SetCruiseControlEnabled(bool enabled) => SetMode(enabled ? Mode.CruiseControl : Mode.SpeedLimiter);

        public void SetSpeedLimiterEnabled(bool enabled) => SetMode(enabled ? Mode.SpeedLimiter : Mode.CruiseControl);

        private void SetMode(Mode newMode)
        {
            // Setting the current mode again changes nothing and raises no events. A real change
            // drops the status to Off before OnModeChanged fires.
            if (mode == newMode)
                return;
            mode = newMode;
            SetStatus(Status.Off);
            OnModeChanged?.Invoke();
        }

        private void SetStatus(Status status)
        {
            if (CurrentStatus == status)
                return;
            CurrentStatus = status;
            OnStatusChanged?.Invoke();
        }

        public void Preselect() => SetStatus(Status.Preselected);

        /// <summary>
        /// Deactivation steps down one state: Active goes to Preselected, while Preselected or Off
        /// go to Off.
        /// </summary>
        public void Deactive() => SetStatus(CurrentStatus == Status.Active ? Status.Preselected : Status.Off);

        private void Activate(float speed)
        {
            // Activation from Off is ignored, so Preselect must come first. A zero or negative
            // speed, such as standing still, is ignored too.
            if (CurrentStatus == Status.Off || speed <= 0f)
                return;
            TargetSpeedInKmH = memorizedSpeed = speed;
            SetStatus(Status.Active);
        }

        public void ActiveAndSetMemorizedSpeedAsSpeedLimit() => Activate(memorizedSpeed);
        public void ActiveAndSetCurrentSpeedAsSpeedLimit() => Activate(Speed);
        public void ActiveAndSetMemorizedSpeedAsCruiseSpeed() => Activate(memorizedSpeed);
        public void ActiveAndSetCurrentSpeedAsCruiseSpeed() => Activate(Speed);

        private void Change(float delta)
        {
            // Adjustments apply only while Active and never take the target below 0; with a step
            // of 1, a target of 0.5 decreases to 0.
            if (IsActive)
                TargetSpeedInKmH = memorizedSpeed = Mathf.Max(0f, TargetSpeedInKmH + delta);
        }

        public void IncreaseSpeedLimit() => Change(speedStep);
        public void LongIncreaseSpeedLimit() => Change(longSpeedStep);
        public void DecreaseSpeedLimit() => Change(-speedStep);
        public void LongDecreaseSpeedLimit() => Change(-longSpeedStep);
        public void IncreaseCruiseSpeed() => Change(speedStep);
        /// <summary>
        /// Scaled by frame time, so when called every frame the target changes by speedStep per
        /// second.
        /// </summary>
        public void ContinuousIncreaseCruiseSpeed() => Change(speedStep * Time.deltaTime);
        public void DecreaseCruiseSpeed() => Change(-speedStep);
        public void ContinuousDecreaseCruiseSpeed() => Change(-speedStep * Time.deltaTime);

        private void OnDestroy()
        {
            if (vehicle != null)
                vehicle.onBeforeUpdateBlocks -= Hold;
        }
    }
}
