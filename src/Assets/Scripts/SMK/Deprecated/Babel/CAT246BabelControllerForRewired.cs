/*
 * Maps a CAT246 cabinet's lights and derives the blinkers from the left stick's horizontal axis.
 */
using UnityEngine;

public class CAT246BabelControllerForRewired : MaqSimBabelControllerForRewired
{
    protected override void LightInputs()
    {
        // The stick is scaled to -1..1. Beyond ±0.5 the blinker on that side is lit; the middle
        // band lights neither.
        float x = MathUtils.Scale(BabelInput.GetAxisValue(BabelSignal.LeftStickX), 0, 1, -1, 1);
        rewiredController.SetButtonValue("LeftBlinker", x < -0.5);
        rewiredController.SetButtonValue("RightBlinker", x > 0.5);
        SetButton("Warning", BabelSignal.Warning);
        SetButton("FrontWorkLights", BabelSignal.FrontWorkLights);
        SetButton("BackWorkLights", BabelSignal.BackWorkLights);
    }
}
