/*
 * Maps a CATD6 cabinet's gear column, seat slide, blade joysticks, ripper and blade buttons, and
 * work lights onto Rewired. Blade axes are rescaled from 0..1 to -1..1. Blade rotation is factored
 * into a virtual step so a variant can change only that part while the rest of MachineryInputs
 * stays shared.
 */
using UnityEngine;

public class CATD6BabelControllerForRewired : MaqSimBabelControllerForRewired
{
    protected override void MachineryInputs()
    {
        SetRPMWheel();
        // Cambios
        SetButton("Reverse", BabelSignal.ReverseGear);
        SetButton("Neutral", BabelSignal.GearNeutral);
        SetButton("Drive", BabelSignal.ForwardGear);
        SetButton("GearShiftUp", BabelSignal.GearUp);
        SetButton("GearShiftDown", BabelSignal.GearDown);
        SetButton("InputsBlocked", BabelSignal.BlockInput);
        // Asiento
        SetAxis("LeftJoyStickX", BabelSignal.LeftStickX, 0, 1, -1, 1); // Slide Move
        // Joysticks
        SetAxis("BladeLift", BabelSignal.BladeLift, 0, 1, -1, 1);
        SetAxis("BladeTilt", BabelSignal.BladeTilt, 0, 1, -1, 1);
        // Blade Rotation changes in CATD6 and CATD6Evrino BabelInputs
        SetBladeRotation();
        // Botones
        SetButton("RipperLiftUp", BabelSignal.RipperLiftUp);
        SetButton("RipperLiftDown", BabelSignal.RipperLiftDown);
        SetButton("BladeCentral", BabelSignal.BladeCentral);
        SetButton("BladeFront", BabelSignal.BladeFront);
        SetButton("BladeBack", BabelSignal.BladeBack);
        SetButton("BucketLocked", BabelSignal.BucketLocked);
        // Cámara seleccionada
        SetButton("FrontCamera", BabelSignal.FrontCamera);
    }

    protected override void LightInputs()
    {
        SetButton("FrontWorkLights", BabelSignal.FrontWorkLights);
        SetButton("BackWorkLights", BabelSignal.BackWorkLights);
    }

    /// <summary>
    /// MachineryInputs calls this between blade tilt and the ripper buttons; the Evrino variant
    /// overrides it to use two buttons.
    /// </summary>
    protected virtual void SetBladeRotation()
    {
        SetAxis("BladeRotation", BabelSignal.BladeRotation, 0, 1, -1, 1); // RX
    }
}
