/*
 * Converts held and pressed buttons into the auto-speed component's state each frame. The cruise
 * and retarder buttons set the preselection switch, and a separate button drives the dump's
 * floating flag. Two edge-triggered buttons call the set and resume commands. After the switch is
 * updated, the component's active mode is read into lastMode.
 */
using System;

namespace VehicleDynamics.Input
{
    [Serializable]
    public class AutoSpeedModeInput : VehicleComponentInput<IAutoSpeedMode>
    {
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int CruiseModeId = 493;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int RetarderModeId = 494;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int SetSpeed_SpeedDownId = 495;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int SpeedUpId = 496;
        [Rewired.ActionIdPropertyAttribute(typeof(RewiredActions))]
        public int floatingDumpId = 497;

        public float speedModifiedPerPress = 1.0f;

        PreselectionAutoSpeedMode lastMode;


        public override void Update()
        {
            // Cruise wins when both mode buttons are held, because the retarder branch is reached
            // only when cruise is up. With neither held, the switch goes back to Off, so a
            // preselection lasts only while its button is held.
            if (inputService.GetButton(CruiseModeId))
            {
                component.SetSwitch(PreselectionAutoSpeedMode.CruisePreselected);
            }
            else if (inputService.GetButton(RetarderModeId))
            {
                component.SetSwitch(PreselectionAutoSpeedMode.RetarderPreSelected);
            }
            else if (!inputService.GetButton(RetarderModeId) && !inputService.GetButton(CruiseModeId))
            {
                component.SetSwitch(PreselectionAutoSpeedMode.Off);
            }

            lastMode = component.ActiveAutoSpeedMode;
            // Inverted: the dump floats while this button is released and stops floating while it
            // is held.
            component.DumpIsFloating = !inputService.GetButton(floatingDumpId);

            // Uses GetButtonDown rather than GetButton, so holding the button does not repeat the
            // call. The speed-down button reaches SetAccel and the speed-up button reaches
            // ResDecel.
            if (inputService.GetButtonDown(SetSpeed_SpeedDownId))
            {
                component.SetAccel();
            }

            if (inputService.GetButtonDown(SpeedUpId))
            {
                component.ResDecel();
            }
        }
    }
}
