/*
 * Drives a dozer blade from input each frame. A hold-to-block button first sets the component's
 * InputsBlocked flag, and while it is held all three speed commands are forced to zero. Otherwise
 * the lift, tilt and rotation axes are copied to the speed commands. Three edge-triggered buttons
 * then choose a blade inclination preset, unless the inclination-lock button is held.
 */
using System;
using VehicleDynamics.Input.Utilities;
using TellaDor.Services;

namespace VehicleDynamics.Input
{
    [Serializable]
    public class DozerBladeComponentInput : VehicleComponentInput<IDozerBlade>
    {
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int bladeLiftInputId = 294;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int bladeTiltInputId = 295;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int bladeRotationId = 631;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int floatingModeId = 588;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int inputsBlockedId = 539;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int bladeBackId = 637;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int bladeCentralId = 639;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int bladeFrontId = 638;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int inclinationBlockedId = 279;

        public override void Update()
        {
            if (!isReady) { return; }            

            // Rewritten from the button every frame, so blocking lasts only while the button is
            // held. It is set before the check below so it takes effect in the same frame.
            component.InputsBlocked = inputService.GetButton(inputsBlockedId);

            if (component.InputsBlocked)
            {
                // Writes explicit zeros rather than skipping the writes, so values from the last
                // unblocked frame are overwritten.
                ResetInputs();
                return;
            }

            ProcessInputs();
        }

        void ResetInputs()
        {
            component.NormalizedBladeLiftSpeedCmd = 0;
            component.NormalizedBladeTiltSpeedCmd = 0;
            component.NormalizedBladeRotationSpeedCmd = 0;
        }

        void ProcessInputs()
        {
            component.NormalizedBladeLiftSpeedCmd = inputService.GetAxis(bladeLiftInputId);
            component.NormalizedBladeTiltSpeedCmd = inputService.GetAxis(bladeTiltInputId);
            component.NormalizedBladeRotationSpeedCmd = inputService.GetAxis(bladeRotationId);
            // This lock returns only after the axes are written, so it stops the preset buttons
            // but not blade movement.
            if (inputService.GetButton(inclinationBlockedId)) { return; }
            // Each button is checked on its own. If several are pressed in one frame, central (0),
            // front (1) and back (2) are sent in that order, so back is sent last.
            if (inputService.GetButtonDown(bladeCentralId))
            {
                component.SelectBladeInclinationByButton(0.0f);
            }

            if (inputService.GetButtonDown(bladeFrontId))
            {
                component.SelectBladeInclinationByButton(1.0f);
            }

            if (inputService.GetButtonDown(bladeBackId))
            {
                component.SelectBladeInclinationByButton(2.0f);
            }
        }
    }
}
