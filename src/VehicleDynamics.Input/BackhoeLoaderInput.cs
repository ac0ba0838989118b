/*
 * Maps one held button to the backhoe loader's seat position each frame. SetSeatPosition is called
 * only when the result differs from the component's current position, so it runs once per change.
 */
using System;
using VehicleDynamics.Input.Utilities;

namespace VehicleDynamics.Input
{
    [Serializable]
    public class BackhoeLoaderInput : VehicleComponentInput<IBackhoeLoader>
    {
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int changeSeatPosID = 273;

        public override void Update()
        {
            var position = CheckPosition();

            if (component.SeatPosition != position)
            {
                component.SetSeatPosition(position);
            }
        }

        BackhoeLoader.SeatPositionType CheckPosition()
        {
            // Released means front and held means back, so the seat stays back only while the
            // button is down.
            if (!inputService.GetButton(changeSeatPosID)) { return BackhoeLoader.SeatPositionType.front; }
            return BackhoeLoader.SeatPositionType.back;
        }
    }
}
