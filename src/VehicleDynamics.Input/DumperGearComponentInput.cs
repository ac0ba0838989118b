/*
 * Turns edge-triggered presses into commands for the extended gearbox. Shift up and down step the
 * sequential gear by one, and the other buttons select an automatic mode by GearboxAutomaticGear
 * value. Every check runs independently, so presses of several buttons in one frame all reach the
 * component in source order, and the last mode set wins.
 */
using System;

namespace VehicleDynamics.Input
{
    [Serializable]
    public class DumperGearComponentInput : VehicleComponentInput<IGearboxExtended>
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
            // The handbrake action selects P. Its default id matches BrakesComponentInput's
            // HandBrakeAxis, so with default bindings, pulling the handbrake also requests P on
            // its first frame.
            if(inputService.GetButtonDown(handbrakeId)) { component.SetAutomaticMode(GearboxAutomaticGear.P); }
            if(inputService.GetButtonDown(gearN)) { component.SetAutomaticMode(GearboxAutomaticGear.N); }
            if(inputService.GetButtonDown(gearN)) { component.SetAutomaticMode(GearboxAutomaticGear.N); }
            if(inputService.GetButtonDown(gearR)) { component.SetAutomaticMode(GearboxAutomaticGear.R); }
            if(inputService.GetButtonDown(gearAutoD)) { component.SetAutomaticMode(GearboxAutomaticGear.D); }
            if(inputService.GetButtonDown(gearAutoD1)) { component.SetAutomaticMode(GearboxAutomaticGear.D1); }
            if(inputService.GetButtonDown(gearAutoD2)) { component.SetAutomaticMode(GearboxAutomaticGear.D2); }
        }
    }
}
