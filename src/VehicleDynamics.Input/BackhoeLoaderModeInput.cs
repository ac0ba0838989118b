/*
 * Maps one held button to the backhoe mode each frame. SetBackhoeMode is called only when the mode
 * actually changes.
 */
using System;
using VehicleDynamics.Input.Utilities;

namespace VehicleDynamics.Input
{
    [Serializable]
    public class BackhoeLoaderModeInput : VehicleComponentInput<IBackhoeLoaderMode>
    {
        /// <summary>
        /// Defaults to the same action id as BackhoeLoaderInput's seat button, so with default
        /// bindings a single button drives both seat and mode.
        /// </summary>
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int backhoeModeId = 273;

        public override void Update()
        {
            var position = CheckMode();

            if (component.BackhoeMode != position)
            {
                component.SetBackhoeMode(position);
            }
        }

        BackhoeLoaderModeComponent.BackhoeModeType CheckMode()
        {
            if (!inputService.GetButton(backhoeModeId)) { return BackhoeLoaderModeComponent.BackhoeModeType.front; }
            return BackhoeLoaderModeComponent.BackhoeModeType.back;
        }
    }
}
