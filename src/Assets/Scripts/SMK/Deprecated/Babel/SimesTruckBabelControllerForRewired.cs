/// <summary>
/// Copies a truck's hardware panel signals onto the Rewired controller each time inputs are read.
/// After the base class's reading, it maps the brake axis and each switch by name. It then runs the
/// shared steps for wheel scaling, gear buttons, automatic mode, sequential gears, the retarder and
/// the camera buttons.
/// </summary>
public class SimesTruckBabelControllerForRewired : AbstractBabelControllerForRewiredBase
{
    public override void GetInputsFromHardware()
    {
        base.GetInputsFromHardware();

        SetAxis("Brake", BabelSignal.Brake);
        SetButton("TrailerBrake", BabelSignal.TrailerBrake);
        SetButton("HandBrake", BabelSignal.HandBrake);
        SetButton("Key1", BabelSignal.Key1);
        SetButton("Key2", BabelSignal.Key2);
        SetButton("Belt", BabelSignal.Belt);
        SetButton("Wiper1", BabelSignal.Wiper1);
        SetButton("Wiper2", BabelSignal.Wiper2);
        SetButton("Wiper3", BabelSignal.Wiper3);
        SetButton("Water", BabelSignal.Water);
        SetButton("FrontFogLights", BabelSignal.FrontFogLights);
        SetButton("BackFogLights", BabelSignal.BackFogLights);
        SetButton("DifferentialLock", BabelSignal.DifferentialLock);
        SetButton("Transfer", BabelSignal.Transfer);
        SetButton("ABS", BabelSignal.ABS);
        SetButton("ASR", BabelSignal.ASR);
        SetButton("ESP", BabelSignal.ESP);
        SetButton("OpenDoor1", BabelSignal.OpenDoor1);
        SetButton("OpenDoor2", BabelSignal.OpenDoor2);

        ScaleWheelValue();
        RemapGearAxisToButtons();
        SetAutomaticMode();
        SetSecuencialGears();
        SetRetarder();
        CameraButtons();
    }

    public override string GetControllerName()
    {
        return "BabelSimesTruck";
    }

    /// <summary>
    /// Turns the five retarder position signals into six buttons. Retarder0 is pressed only when
    /// none of the five is on, so with all switches off only Retarder0 reads true. If two positions
    /// are on at once, both of their buttons are pressed. Subclasses may override this mapping.
    /// </summary>
    protected virtual void SetRetarder()
    {
        bool retarder1 = BabelInput.GetButtonValue(BabelSignal.Retarder1);
        bool retarder2 = BabelInput.GetButtonValue(BabelSignal.Retarder2);
        bool retarder3 = BabelInput.GetButtonValue(BabelSignal.Retarder3);
        bool retarder4 = BabelInput.GetButtonValue(BabelSignal.Retarder4);
        bool retarder5 = BabelInput.GetButtonValue(BabelSignal.Retarder5);
        rewiredController.SetButtonValue("Retarder0", !retarder1 && !retarder2 && !retarder3 && !retarder4 && !retarder5);
        rewiredController.SetButtonValue("Retarder1", retarder1);
        rewiredController.SetButtonValue("Retarder2", retarder2);
        rewiredController.SetButtonValue("Retarder3", retarder3);
        rewiredController.SetButtonValue("Retarder4", retarder4);
        rewiredController.SetButtonValue("Retarder5", retarder5);
    }
}
