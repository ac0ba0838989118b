/*
 * Samples the electric dumper's pedals and buttons each frame once ready and forwards them to the
 * brake component. The mechanical retarder pedal is read once and used twice: as its own input and
 * as a floor for the service brake. The held buttons set the auto-retarder and load-brake states,
 * while the three ARC buttons are edge-triggered commands.
 */
using System;
using UnityEngine;

namespace VehicleDynamics.Input
{
    [Serializable]
    public class ElectricDumperBrakesComponentInput : VehicleComponentInput<IDumperBrakes>
    {
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int RetarderPedalBrakeId = 499;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int ServiceBrakeId;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int LoadBrakeId = 498;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int AutoRetarderModeId = 494;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int IncreaseARCSpeedId = 618;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int DecreaseARCSpeedId = 619;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int ActivateARCId = 620;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int EmergencyBrakeId = 583;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int RetarderPedalMecBrakeId = 626;

        public override void Update()
        {
            if (!isReady) { return; }           

            float brakeMecInput = inputService.GetAxis(RetarderPedalMecBrakeId);

            component.SetBrakeMec(brakeMecInput);
            // Sends the larger of the service axis and the mechanical pedal. For example, service
            // 0.3 with mechanical 0.8 sends 0.8, so the mechanical pedal also applies the service
            // brake. ServiceBrakeId has no initializer and reads id 0 unless configured.
            component.SetServiceBrake(Mathf.Max(inputService.GetAxis(ServiceBrakeId), brakeMecInput));
            component.SetRetarderBrake(inputService.GetAxis(RetarderPedalBrakeId));
            component.SetAutoRetarderMode(inputService.GetButton(AutoRetarderModeId));
            component.LoadBrakeEnabled = inputService.GetButton(LoadBrakeId);
            component.SetEmergencyBrake(inputService.GetAxis(EmergencyBrakeId));
            
            // Checked independently: increase and decrease pressed in the same frame both run,
            // increase first, and activation runs after both.
            if (inputService.GetButtonDown(IncreaseARCSpeedId)) { component.IncreaseARCSpeed(); }
            if (inputService.GetButtonDown(DecreaseARCSpeedId)) { component.DecreaseARCSpeed(); }
            if (inputService.GetButtonDown(ActivateARCId)) { component.SetCurrentAutoRetarderSpeed(); }
        }
    }
}
