/*
 * Passes gamepad input to an excavator gearbox on every update. The rabbit and turtle buttons
 * switch modes, and an axis sets the gear wheel value. Init pushes one first reading straight
 * away.
 */
using TellaDor.Services;

namespace VehicleDynamics.Input
{
    [System.Serializable]
    public class GearExcavatorComponentInput : VehicleComponentInput<IGearboxExcavator>
    {
        /// <summary>
        /// These are Rewired action ids, and they can be overridden per instance in the inspector.
        /// </summary>
        [Rewired.ActionIdProperty(typeof(RewiredActions))]
        public int gearWheel = 278;

        [Rewired.ActionIdProperty(typeof(RewiredActions))]
        public int rabbitMode = 301;
        [Rewired.ActionIdProperty(typeof(RewiredActions))]
        public int turtleMode = 302;

        public override void Init(IVehicle v, IInputService inputService)
        {
            base.Init(v, inputService);
            UpdateValues();
        }

        public override void Update()
        {
            // Skips the update until the base class reports it is ready.
            if (!IsReady()) return;

            UpdateValues();
        }

        public void UpdateValues()
        {
            // Both buttons are checked on their own. If both are held in the same frame, turtle
            // mode is set last and wins.
            if (inputService.GetButton(rabbitMode))
                component.ActiveRabbitMode();
            if (inputService.GetButton(turtleMode))
                component.ActiveTurtleMode();

            float gearWheel = inputService.GetAxis(this.gearWheel);
            component.SetGearWheelValue(gearWheel);
        }
    }
}
