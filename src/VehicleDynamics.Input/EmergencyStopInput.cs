/*
 * Mirrors the emergency stop button into the component's Stopped flag each frame once ready, so it
 * stays stopped only while the button is held.
 */
using VehicleDynamics.Input.Utilities;
using TellaDor.Services;

namespace VehicleDynamics.Input
{
    public class EmergencyStopInput : VehicleComponentInput<IEmergencyStop>
    {
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int EmergencyStopInputAction = 452;


        public override void Update()
        {
            if (!isReady) { return; }

            component.Stopped = inputService.GetButton(EmergencyStopInputAction);
        }
    }
}
