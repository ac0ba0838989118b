/*
 * Maps a CAT140 cabinet's Babel signals onto Rewired inputs by overriding MachineryInputs and
 * LightInputs from MaqSimBabelControllerForRewired. Most analog controls are rescaled from a raw
 * 0..1 range to -1..1, while buttons use the above-0.5 threshold.
 */
using UnityEngine;

public class CAT140BabelControllerForRewired : MaqSimBabelControllerForRewired
{
    protected override void MachineryInputs()
    {
        //Inputs
        SetAxis("LeftJoyStickX", BabelSignal.LeftStickX, 0, 1, -1, 1);
        SetAxis("LeftJoyStickY", BabelSignal.LeftStickY, 0, 1, -1, 1);
        SetAxis("RightJoyStickX", BabelSignal.RightStickX, 0, 1, -1, 1);
        SetAxis("RightJoyStickY", BabelSignal.RightStickY, 0, 1, -1, 1);
        //Columna de cambios
        SetButton("Reverse", BabelSignal.ReverseGear);
        SetButton("Neutral", BabelSignal.GearNeutral);
        SetButton("Drive", BabelSignal.ForwardGear);
        SetButton("GearShiftUp", BabelSignal.GearUp);
        SetButton("GearShiftDown", BabelSignal.GearDown);
        SetButton("LockedThrottle", BabelSignal.LockedThrottle);
        SetButton("InputsBlocked", BabelSignal.BlockInput);
        // Clutch uses the unscaled overload, so it keeps the raw Babel range, unlike the blade and
        // circle axes below.
        SetAxis("Clutch", BabelSignal.Clutch);
        SetAxis("CircleRotation", BabelSignal.CircleRotation, 0, 1, -1, 1);
        SetAxis("DrawbarShift", BabelSignal.DrawbarShift, 0, 1, -1, 1);
        // The Rewired MotograderArticulation axis is fed from the CabinRot signal.
        SetAxis("MotograderArticulation", BabelSignal.CabinRot, 0, 1, -1, 1);
        SetAxis("MoldboardTip", BabelSignal.MoldboardTip, 0, 1, -1, 1);
        SetButton("CabinAutoCenter", BabelSignal.CabinAutoCenter);
        SetButton("FrontWheelsLeanLeft", BabelSignal.FrontWheelsLeanLeft);
        SetButton("FrontWheelsLeanRight", BabelSignal.FrontWheelsLeanRight);
        SetButton("RipperLiftUp", BabelSignal.RipperLiftUp);
        SetButton("RipperLiftDown", BabelSignal.RipperLiftDown);
        SetButton("RearCamera", BabelSignal.RCamera);
    }

    protected override void LightInputs()
    {
        // Blinkers and headlights are written directly rather than through SetButton; both forms
        // apply the same above-0.5 threshold.
        rewiredController.SetButtonValue("LeftBlinker", BabelInput.GetButtonValue(BabelSignal.LeftBlinker));
        rewiredController.SetButtonValue("RightBlinker", BabelInput.GetButtonValue(BabelSignal.RightBlinker));
        SetButton("Warning", BabelSignal.Warning);
        rewiredController.SetButtonValue("PositionLights", BabelInput.GetButtonValue(BabelSignal.PositionLights));
        rewiredController.SetButtonValue("BeamLights", BabelInput.GetButtonValue(BabelSignal.BeamLights));
        rewiredController.SetButtonValue("FullBeamLights", BabelInput.GetButtonValue(BabelSignal.FullBeamLights));
        SetButton("FrontWorkLights", BabelSignal.FrontWorkLights);
        SetButton("BackWorkLights", BabelSignal.BackWorkLights);
        SetButton("RotatingLight", BabelSignal.RotaryLights);
    }
}
