/*
 * Bridges the static BabelInput reader to a Rewired custom controller. Initialize starts the Babel
 * link after the base setup, and Dispose closes it after the base teardown. Each
 * GetInputsFromHardware call reads the current Babel signals and writes them as Rewired buttons
 * and axes. A button counts as pressed only when its raw value is above 0.5. The protected helpers
 * cover wheel scaling, gear remapping, inverted gear switches, camera buttons and two-button axes,
 * so derived controllers can build their own mappings. The Escape and head-out chords come from
 * pairs of D-pad signals.
 */
using UnityEngine;

public class AbstractBabelControllerForRewiredBase : CustomControllerForRewired
{
    public override void Initialize()
    {
        base.Initialize();
        // InitializeBabel returns early when Babel is already active, so a second Initialize does
        // not restart the link.
        BabelInput.InitializeBabel();
    }

    public override void Dispose()
    {
        base.Dispose();
        // Closing comes after base.Dispose, the reverse of Initialize's order, so the base
        // teardown still runs while Babel is open.
        BabelInput.CloseBabel();
    }

    /// <summary>
    /// Throttle and Clutch are passed raw, without scaling. Wheel, gears and cameras are not
    /// written here; derived classes add them with the protected helpers.
    /// </summary>
    public override void GetInputsFromHardware()
    {
        //DashBoard
        rewiredController.SetButtonValue("LeftBlinker", BabelInput.GetButtonValue(BabelSignal.LeftBlinker));
        rewiredController.SetButtonValue("RightBlinker", BabelInput.GetButtonValue(BabelSignal.RightBlinker));
        rewiredController.SetButtonValue("Warning", BabelInput.GetButtonValue(BabelSignal.Warning));
        rewiredController.SetButtonValue("DPadDown", BabelInput.GetButtonValue(BabelSignal.DPadDown));
        rewiredController.SetButtonValue("DPadUp", BabelInput.GetButtonValue(BabelSignal.DPadUp));
        rewiredController.SetButtonValue("DPadRight", BabelInput.GetButtonValue(BabelSignal.DPadRight));
        rewiredController.SetButtonValue("DPadLeft", BabelInput.GetButtonValue(BabelSignal.DPadLeft));
        rewiredController.SetButtonValue("DPadCenter", BabelInput.GetButtonValue(BabelSignal.DPadCenter));
        rewiredController.SetButtonValue("Claxon", BabelInput.GetButtonValue(BabelSignal.Claxon));
        rewiredController.SetButtonValue("PositionLights", BabelInput.GetButtonValue(BabelSignal.PositionLights));
        rewiredController.SetButtonValue("BeamLights", BabelInput.GetButtonValue(BabelSignal.BeamLights));
        rewiredController.SetButtonValue("FullBeamLights", BabelInput.GetButtonValue(BabelSignal.FullBeamLights));
        rewiredController.SetButtonValue("LightsBurst", BabelInput.GetButtonValue(BabelSignal.LightsBurst));

        // Movimiento
        rewiredController.SetAxisValue("Throttle", BabelInput.GetAxisValue(BabelSignal.Throttle));
        rewiredController.SetAxisValue("Clutch", BabelInput.GetAxisValue(BabelSignal.Clutch));

        // Escape is a chord: holding DPadUp and DPadDown together sets it, while the single DPadUp
        // and DPadDown buttons above are still reported as pressed.
        rewiredController.SetButtonValue("Escape", BabelInput.GetButtonValue(BabelSignal.DPadUp) && BabelInput.GetButtonValue(BabelSignal.DPadDown));

        // Controlador camara
        rewiredController.SetButtonValue("HeadOutLeft", BabelInput.GetButtonValue(BabelSignal.DPadLeft) && BabelInput.GetButtonValue(BabelSignal.DPadDown));
        // Like HeadOutLeft, HeadOutRight needs DPadDown held with the side direction, so DPadRight
        // alone only sets DPadRight.
        rewiredController.SetButtonValue("HeadOutRight", BabelInput.GetButtonValue(BabelSignal.DPadRight) && BabelInput.GetButtonValue(BabelSignal.DPadDown));
    }

    public override string GetControllerName()
    {
        return "Babel";
    }

    /// <summary>
    /// Single-signal shortcut for derived controllers; it applies the same above-0.5 threshold as
    /// every direct GetButtonValue call.
    /// </summary>
    protected void SetButton(string rewiredName, BabelSignal signal)
    {
        rewiredController.SetButtonValue(rewiredName, BabelInput.GetButtonValue(signal));
    }

    /// <summary>
    /// Gear signals here are read inverted, so a switch counts as engaged when its raw value is at
    /// or below 0.5. AutomaticModeUp needs both GearEnable and GearUp engaged: raw 0 and 0 gives
    /// true, while raw 1 on either gives false.
    /// </summary>
    protected virtual void SetAutomaticMode()
    {
        rewiredController.SetButtonValue("AutomaticModeUp", !BabelInput.GetButtonValue(BabelSignal.GearEnable) && !BabelInput.GetButtonValue(BabelSignal.GearUp));
        rewiredController.SetButtonValue("AutomaticModeDown", !BabelInput.GetButtonValue(BabelSignal.GearEnable) && !BabelInput.GetButtonValue(BabelSignal.GearDown));
        rewiredController.SetButtonValue("SecuencialGearUp", !(BabelInput.GetButtonValue(BabelSignal.GearSW_Hi)));
        rewiredController.SetButtonValue("SecuencialGearDown", !(BabelInput.GetButtonValue(BabelSignal.GearSW_Lo)));
    }

    /// <summary>
    /// Virtual so a cabinet with a different wheel range can replace the mapping; it writes the
    /// Rewired Wheel axis.
    /// </summary>
    protected virtual void ScaleWheelValue()
    {
        //Scale Wheel to -1, 1
        float result = BabelInput.GetAxisValue(BabelSignal.Wheel);
        result = MathUtils.Scale(result, 0, 1, -1, 1);
        rewiredController.SetAxisValue("Wheel", result);
    }

    /// <summary>
    /// Every signal is negated, so each Rewired button is pressed when its Babel input reads 0.5 or
    /// lower. Here GearSW_Hi and GearSW_Lo drive the Mid buttons, while SetAutomaticMode maps the
    /// same pair to the sequential up and down buttons.
    /// </summary>
    protected virtual void SetSecuencialGears()
    {
        rewiredController.SetButtonValue("GearEnabled", !BabelInput.GetButtonValue(BabelSignal.GearEnable));
        rewiredController.SetButtonValue("FullGearUp", !BabelInput.GetButtonValue(BabelSignal.GearUp));
        rewiredController.SetButtonValue("FullGearDown", !BabelInput.GetButtonValue(BabelSignal.GearDown));
        rewiredController.SetButtonValue("MidGearUp", !BabelInput.GetButtonValue(BabelSignal.GearSW_Hi));
        rewiredController.SetButtonValue("MidGearDown", !BabelInput.GetButtonValue(BabelSignal.GearSW_Lo));
        rewiredController.SetButtonValue("SecuencialGearN", !BabelInput.GetButtonValue(BabelSignal.GearNeutral));
    }

    protected virtual void RemapGearAxisToButtons()
    {
        // The gear axis is rounded to the nearest integer: a raw 2.2 becomes 2 and sets only
        // Gear2. Values outside -2..8 leave every gear button false.
        int gear = Mathf.RoundToInt(BabelInput.GetAxisValue(BabelSignal.Gear));
        bool geasw = BabelInput.GetButtonValue(BabelSignal.GEARSW_M);
        bool gamasw = BabelInput.GetButtonValue(BabelSignal.GAMASW);
        // SplitterUp and SplitterDown are complementary, so exactly one of them is pressed on each
        // call.
        rewiredController.SetButtonValue("SplitterUp", geasw);
        rewiredController.SetButtonValue("SplitterDown", !geasw);
        rewiredController.SetButtonValue("GearR1", gear == -1);
        rewiredController.SetButtonValue("GearN", gear == 0);
        rewiredController.SetButtonValue("Gear1", gear == 1);
        rewiredController.SetButtonValue("Gear2", gear == 2);
        rewiredController.SetButtonValue("Gear3", gear == 3);
        rewiredController.SetButtonValue("Gear4", gear == 4);
        rewiredController.SetButtonValue("Gear5", gear == 5);
        rewiredController.SetButtonValue("Gear6", gear == 6);
        rewiredController.SetButtonValue("Gear7", gear == 7);
        rewiredController.SetButtonValue("Gear8", gear == 8);
        // Gear GAMA
        rewiredController.SetButtonValue("Gear9", gear == -2 && !gamasw);
        // Position -2 is split by the GAMASW switch: off gives Gear9 and on gives Gear10, so only
        // one of the two can be set.
        rewiredController.SetButtonValue("Gear10", gear == -2 && gamasw);
    }

    /// <summary>
    /// Combines two digital Babel signals into -1, 0 or 1. The positive button is checked first, so
    /// pressing both returns 1.
    /// </summary>
    protected float TransformTwoButtonsToOneAxis(BabelSignal buttonToNegativeRange, BabelSignal buttonToPositiveRange)
    {
        if (BabelInput.GetButtonValue(buttonToPositiveRange) == true)
        {
            return 1F;
        }
        else if (BabelInput.GetButtonValue(buttonToNegativeRange) == true)
        {
            return -1F;

        }
        else
        {
            return 0F;
        }
    }

    /// <summary>
    /// Passes the raw Babel axis to Rewired unchanged.
    /// </summary>
    protected void SetAxis(string axis, BabelSignal babelAxis)
    {
        SetAxis(axis, BabelInput.GetAxisValue(babelAxis));
    }

    /// <summary>
    /// Rescales the raw reading from minRaw..maxRaw to minAxis..maxAxis with MathUtils.Scale before
    /// writing it; derived controllers pass 0, 1, -1, 1 for joysticks.
    /// </summary>
    protected void SetAxis(string axis, BabelSignal babelAxis, float minRaw, float maxRaw, float minAxis, float maxAxis)
    {
        var value = BabelInput.GetAxisValue(babelAxis);
        value = MathUtils.Scale(value, minRaw, maxRaw, minAxis, maxAxis);
        SetAxis(axis, value);
    }

    /// <summary>
    /// Private sink shared by both protected overloads, so every axis write goes through one place.
    /// </summary>
    private void SetAxis(string axis, float value)
    {
        rewiredController.SetAxisValue(axis, value);
    }

    /// <summary>
    /// Maps the four camera selectors one to one; the Rewired name CamDriving is fed from the
    /// CamDriver signal.
    /// </summary>
    protected virtual void CameraButtons()
    {
        rewiredController.SetButtonValue("CamDriving", BabelInput.GetButtonValue(BabelSignal.CamDriver));
        rewiredController.SetButtonValue("CamOverhead", BabelInput.GetButtonValue(BabelSignal.CamOverHead));
        rewiredController.SetButtonValue("CamSide1", BabelInput.GetButtonValue(BabelSignal.CamSide1));
        rewiredController.SetButtonValue("CamSide2", BabelInput.GetButtonValue(BabelSignal.CamSide2));
    }
}
