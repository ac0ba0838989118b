/*
 * Reads the brake and handbrake axes each frame once ready, and writes the service torque,
 * handbrake flag and handbrake torque to the brake component.
 */
using System;

namespace VehicleDynamics.Input
{
    [Serializable]
    public class BrakesComponentInput : VehicleComponentInput<IVehicleBrakes>
    {
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int HandBrakeAxis = 29;

        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int BrakeAxis;

        float _maxTorque;

        public override void Init(IVehicle v, TellaDor.Services.IInputService input)
        {
            base.Init(v, input);
            _maxTorque = component.NormalizedBrakeTorque;
        }

        public override void Update()
        {
            if (!isReady) { return; }

            float brakeValue = inputService.GetAxis(BrakeAxis);
            float handbrakeValue = inputService.GetAxis(HandBrakeAxis);

            // The service torque takes the larger axis. For example, brake 0.2 with handbrake 0.7
            // gives 0.7, so the handbrake alone also applies it. Any positive handbrake value sets
            // the engaged flag.
            component.NormalizedBrakeTorque = brakeValue > handbrakeValue ? brakeValue : handbrakeValue;
            component.HandBrakeEngaged = handbrakeValue > 0;
            component.NormalizedHandBrakeTorque = handbrakeValue;
        }
    }
}
