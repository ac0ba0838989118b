/*
 * Copies the clutch axis into the clutch component's NormalizedClutch every frame once ready, with
 * no scaling, so the component receives whatever range the axis reports.
 */
using System.Timers;

namespace VehicleDynamics.Input
{
    [System.Serializable]
    public class ClutchComponentInput : VehicleComponentInput<IClutch>
    {
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int ClutchAxis = 27;

        public override void Update()
        {
            if (!isReady) { return; }

            float clutchValue = inputService.GetAxis(ClutchAxis);
            component.NormalizedClutch = clutchValue;
        }
    }
}
