/*
 * Feeds the clutch axis to the vehicle input component as the pedal position, but only while the
 * gearbox is manual. The gearbox is looked up once in Init and queried every frame.
 */
using System;

namespace VehicleDynamics.Input
{
    [Serializable]
    public class ClutchInput : VehicleComponentInput<IVehicleInput>
    {
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int clutchId = 27;

        IGearbox gearbox;

        public override void Init(IVehicle v, TellaDor.Services.IInputService inputService)
        {
            base.Init(v, inputService);
            gearbox = v.GetInteriorComponent<IGearbox>();
        }

        public override void Update()
        {
            // Relies on Init having found a gearbox, since there is no null check. While the
            // gearbox reports automatic, no pedal value is sent.
            if (gearbox.IsAutomatic())
            {
                return;
            }

            float x = inputService.GetAxis(clutchId);
            component.SetClutchPedal(x);
        }
    }
}
