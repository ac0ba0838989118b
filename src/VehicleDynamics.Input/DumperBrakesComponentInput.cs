/*
 * Samples the dumper brake controls each frame once ready and pushes them to the brake component.
 * Three analog axes go through setter calls, and three held buttons set boolean flags, so each
 * flag is true only while its button is down.
 */
using System;

namespace VehicleDynamics.Input
{
    [Serializable]
    public class DumperBrakesComponentInput : VehicleComponentInput<IDumperBrakes>
    {
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int ServiceBrakeId;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int EmergencyBrakeId = 583;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int ManualRetarderBrakeId = 499;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int AutoRetarderModeId = 494;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int FrontBrakesOnId = 584;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int EngineBrakeId = 630;

        public override void Update()
        {
            if (!isReady) { return; }

            // ServiceBrakeId has no initializer, so it reads action id 0 unless configured.
            // AutoRetarderModeId shares its default with AutoSpeedModeInput's RetarderModeId, so
            // one button can drive both.
            component.SetServiceBrake(inputService.GetAxis(ServiceBrakeId));
            component.SetEmergencyBrake(inputService.GetAxis(EmergencyBrakeId));
            component.SetRetarderBrake(inputService.GetAxis(ManualRetarderBrakeId));
            component.AutoRetarderMode = inputService.GetButton(AutoRetarderModeId);
            component.FrontBrakesOn = inputService.GetButton(FrontBrakesOnId);
            component.EngineBrake = inputService.GetButton(EngineBrakeId);

        }
    }
}
