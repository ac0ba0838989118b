/*
 * Maps edge-triggered buttons to a plain IGearbox. Shift up and down step the sequential gear by
 * one, and six buttons select automatic modes by integer code rather than by the
 * GearboxAutomaticGear values used in DumperGearComponentInput.
 */
using System;

namespace VehicleDynamics.Input
{
    [Serializable]
    public class DumperVPPGearComponentInput : VehicleComponentInput<IGearbox>
    {
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int gearShiftUp = 222;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int gearShiftDown = 223;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int handbrakeId = 29;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int gearR = 91;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int gearN = 92;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int gearAutoD = 93;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int gearAutoD1 = 477;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int gearAutoD2 = 478;

        public override void Update()
        {
            if (!IsReady()) { return; }
            
            if (inputService.GetButtonDown(gearShiftUp)) { component.ShiftSecuencialGear(1); }
            if (inputService.GetButtonDown(gearShiftDown)) { component.ShiftSecuencialGear(-1); }
            // Codes sent: handbrake 1, reverse 2, neutral 3, D 4, D1 5, D2 6. DumperInput's first
            // stage sends the same 3 as the neutral button here. If several buttons are pressed in
            // one frame, all run and the last in this order wins.
            if(inputService.GetButtonDown(handbrakeId)) { component.SetAutomaticMode(1); }
            if(inputService.GetButtonDown(gearN)) { component.SetAutomaticMode(3); }
            if(inputService.GetButtonDown(gearR)) { component.SetAutomaticMode(2); }
            if(inputService.GetButtonDown(gearAutoD)) { component.SetAutomaticMode(4); }
            if(inputService.GetButtonDown(gearAutoD1)) { component.SetAutomaticMode(5); }
            if(inputService.GetButtonDown(gearAutoD2)) { component.SetAutomaticMode(6); }
        }
    }
}
