/*
 * On each frame, forwards the lift and tilt axes to the machinery blade component, and forces both
 * to 0 while the blocking button is held.
 */
using System;
using Rewired;
using TellaDor.Services;

namespace VehicleDynamics.Input
{
    [Serializable]
    public class MachineryBladeInput: VehicleComponentInput<IMachineryBlade>
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int liftInputId = 294;
        [ActionIdProperty(typeof(RewiredActions))]
        public int tiltInputId = 295;
        [ActionIdProperty(typeof(RewiredActions))]
        public int blockingInputsId = 539;

        public override void Update()
        {
            var blockingInputsStatus = inputService.GetButton(blockingInputsId);
            var liftInput = inputService.GetAxis(liftInputId);
            var tiltInput = inputService.GetAxis(tiltInputId);
            // Example: lift 0.7 and tilt -0.4 with the blocking button held are sent as 0 and 0;
            // once the button is released they pass through unchanged.
            component.SetLiftInput(blockingInputsStatus ? 0 : liftInput);
            component.SetTiltInput(blockingInputsStatus ? 0 : tiltInput);
        }
    }
}
