/*
 * Stores the accelerator, power mode, idle flag and breakdown flag that callers set. On each
 * update it turns them into one wheel value for the gearbox fetched in InjectDependencies, which
 * must run first. While locked, SetAccelerator is ignored until LockAcceleratorToValue releases
 * the lock.
 */
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics
{
    // The engine's rpm for the hydraulics: the hand accelerator turns the gearbox's throttle wheel, scaled by the power
    // mode; the auto idle holds it at idle, a breakdown limits it
    public class HydraulicRPMControlComponent : BaseVehicleComponent, IHydraulicRPMControl
    {
        /// <summary>
        /// Indexed by the power mode cast to int, so each mode's value must be a valid index into
        /// this array.
        /// </summary>
        [SerializeField] private float[] modeRates = { 0.7f, 0.85f, 1f };
        [SerializeField] private float breakdownRate = 0.3f;

        private IGearboxExcavator _gearbox;
        private float _accelerator;
        private bool _breakdown;
        private bool _locked;

        public bool IsIdleModeActive { get; private set; }
        public bool IsIdling => IsIdleModeActive;
        public HydraulicRPMControl.Mode PowerMode { get; private set; } = HydraulicRPMControl.Mode.Standard;

        public override void InjectDependencies(IContainer container)
        {
            _gearbox = container.GetVehicleComponent<IGearboxExcavator>();
        }

        public void SetAccelerator(float value)
        {
            if (!_locked)
                _accelerator = value;
        }

        public float GetAccelerator() => _accelerator;

        public void SetMode(HydraulicRPMControl.Mode newMode)
        {
            PowerMode = newMode;
        }

        public void SetBreakdownBehaviour(bool enable)
        {
            _breakdown = enable;
        }

        public void UpdateIdlingMode(bool IdlingMode)
        {
            IsIdleModeActive = IdlingMode;
        }

        public void LockAcceleratorToValue(bool isLocked, float value)
        {
            // Unlocks first so the value is written even when already locked, then applies the new
            // lock state. A call with (true, 0.5) pins the accelerator at 0.5 until a later call
            // passes false.
            _locked = false;
            SetAccelerator(value);
            _locked = isLocked;
        }

        public void UpdateHydraulicsRpmFeedback()
        {
            // With accelerator 0.8 and the mode at index 1, the wheel value is 0.68. A breakdown
            // caps that at 0.3, and idling gives 0.
            float wheel = IsIdling ? 0f : _accelerator * modeRates[(int)PowerMode];
            _gearbox.SetGearWheelValue(_breakdown ? Mathf.Min(wheel, breakdownRate) : wheel);
        }

        public override void OnUpdate()
        {
            UpdateHydraulicsRpmFeedback();
        }
    }
}
