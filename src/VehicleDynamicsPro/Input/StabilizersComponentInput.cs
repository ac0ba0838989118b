/*
 * Each frame it turns the up and down buttons for each side into a -1, 1 or 0 command for the AGX
 * stabilizer component. The right side is set first, then the left.
 */
namespace VehicleDynamics.Input
{
    using Rewired;
    using TellaDor.Services;
    using System;

    [Serializable]
    public class StabilizersComponentInput : VehicleComponentInput<IStabilizersAGX>
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int stabilizerLeftUpInputID = 271;
        [ActionIdProperty(typeof(RewiredActions))]
        public int stabilizerLeftDownInputID = 272;
        [ActionIdProperty(typeof(RewiredActions))]
        public int stabilizerRightUpInputID = 276;
        [ActionIdProperty(typeof(RewiredActions))]
        public int stabilizerRightDownInputID = 277;

        public override void Update()
        {
            var rignt = GetInput(stabilizerRightUpInputID, stabilizerRightDownInputID);
            component.SetRightInput(rignt);

            var left = GetInput(stabilizerLeftUpInputID, stabilizerLeftDownInputID);
            component.SetLeftInput(left);
        }

        private float GetInput(int actionIdUp, int actionIdDown)
        {
            // Up is checked first, so holding both buttons gives -1. Down alone gives +1, and
            // neither button gives 0.
            if (inputService.GetButton(actionIdUp))
            {
                return -1;
            }

            if (inputService.GetButton(actionIdDown))
            {
                return 1;
            }

            return 0;
        }
    }
}
