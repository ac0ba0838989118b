/*
 * Writes the sideways track axis into the tracks component each frame, gated by calling IsReady()
 * rather than reading the isReady field.
 */
using System;

namespace VehicleDynamics.Input
{
    [Serializable]
    public class DozerSidewaysComponentInput : VehicleComponentInput<ITracksAGX>
    {
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int sidewaysTrackInputId = 291;

        public override void Update()
        {
            if (!IsReady()) { return; }
            component.NormalizedSidewaysInput = inputService.GetAxis(sidewaysTrackInputId);
        }
    }
}
