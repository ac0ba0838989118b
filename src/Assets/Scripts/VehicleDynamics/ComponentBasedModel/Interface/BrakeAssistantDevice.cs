/*
 * Init sets the on or off state and raises the status event. SetVehiclePhysics hooks Assist into
 * the vehicle's before-blocks update, and OnDestroy unhooks it. Each call of Assist picks a mode
 * and raises the mode event only when it differs from the last one. In RED it writes zero throttle
 * and full brake into the vehicle's input channel.
 */
using System;
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics {
    // The emergency brake assistant: by the time to reach the vehicle ahead it warns (yellow, then orange) and at red
    // brakes fully.
    public class BrakeAssistantDevice : MonoBehaviour, IBrakeAssistantDevice, IVehiclePhysicsReliant
    {
        public enum Status
        {
            None,
            Off,
            On,
        }

        public enum Mode
        {
            None,
            DEFAULT,
            GREEN,
            YELLOW,
            ORANGE,
            RED,
        }

        [SerializeField] private string vehicleLayer = "Vehicle";
        [SerializeField] private float range = 100f;
        /// <summary>
        /// Thresholds in seconds to reach the hit; the cascade assumes yellowTime &gt; orangeTime
        /// &gt; redTime.
        /// </summary>
        [SerializeField] private float yellowTime = 4f, orangeTime = 2.5f, redTime = 1.5f;

        private VehicleBase vehicle;

        public event Action<Status> OnBrakeAssitantStatus;
        public event Action<Mode> OnBrakeAssitantMode;

        public Status CurrentState { get; private set; } = Status.Off;
        public Mode CurrentMode { get; private set; } = Mode.DEFAULT;
        public bool IsBrakeAssistantDeviceEnabled => CurrentState == Status.On;

        public void Init(bool parsedSettingsBrakeAssistant)
        {
            CurrentState = parsedSettingsBrakeAssistant ? Status.On : Status.Off;
            OnBrakeAssitantStatus?.Invoke(CurrentState);
        }

        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            vehicle = vehiclebase;
            // Assist only runs once this subscription exists, so without this call the device
            // stays in DEFAULT mode.
            vehicle.onBeforeUpdateBlocks += Assist;
        }

        private void Assist()
        {
            // once braking, it brakes to a stop
            var mode = !IsBrakeAssistantDeviceEnabled ? Mode.DEFAULT : CurrentMode == Mode.RED && vehicle.speed > 0.1f ? Mode.RED : ModeAhead();
            if (mode != CurrentMode)
            {
                CurrentMode = mode;
                OnBrakeAssitantMode?.Invoke(mode);
            }
            if (mode != Mode.RED)
                return;
            // Written before the blocks update, so these values replace the driver's throttle and
            // brake for that step.
            vehicle.data.Set(Channel.Input, InputData.Throttle, 0);
            vehicle.data.Set(Channel.Input, InputData.Brake, 10000);
        }

        // Green while the vehicle ahead is farther than the yellow time away at this one's speed
        private Mode ModeAhead()
        {
            var body = vehicle.transform;
            // The ray starts one unit above the body along its up axis, points forward, reaches
            // range units and hits only the vehicle layer. Below speed 0.1, or with no hit, the
            // mode is DEFAULT.
            if (vehicle.speed <= 0.1f || !Physics.Raycast(body.position + body.up, body.forward, out RaycastHit hit, range, LayerMask.GetMask(vehicleLayer)))
                return Mode.DEFAULT;
            // At speed 10, a hit 20 units away gives 2 s: under orangeTime 2.5 but not under
            // redTime 1.5, so ORANGE.
            float time = hit.distance / vehicle.speed;
            return time < redTime ? Mode.RED : time < orangeTime ? Mode.ORANGE : time < yellowTime ? Mode.YELLOW : Mode.GREEN;
        }

        private void OnDestroy()
        {
            if (vehicle != null)
                vehicle.onBeforeUpdateBlocks -= Assist;
        }
    }
}
