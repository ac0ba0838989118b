/*
 * Mirrors the dead-man pedal button into the component's IsDead flag each frame once ready: held
 * writes true and released writes false.
 */
using VehicleDynamics.Input.Utilities;
using TellaDor.Services;

namespace VehicleDynamics.Input
{
    public class DeadManComponentInput : VehicleComponentInput<IDeadMan>
    {
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int DeadManPedalInputAction = 450;

        public override void Update()
        {
            if (!isReady) { return; }

            component.IsDead = inputService.GetButton(DeadManPedalInputAction);
        }
    }
}
