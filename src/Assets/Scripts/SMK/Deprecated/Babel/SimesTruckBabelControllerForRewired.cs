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

    protected virtual void SetRetarder()
    {
        bool ret1 = BabelInput.GetButtonValue(BabelSignal.Retarder1);
        bool ret2 = BabelInput.GetButtonValue(BabelSignal.Retarder2);
        bool ret3 = BabelInput.GetButtonValue(BabelSignal.Retarder3);
        bool ret4 = BabelInput.GetButtonValue(BabelSignal.Retarder4);
        bool ret5 = BabelInput.GetButtonValue(BabelSignal.Retarder5);
        rewiredController.SetButtonValue("Retarder0", !ret1 && !ret2 && !ret3 && !ret4 && !ret5);
        rewiredController.SetButtonValue("Retarder1", ret1);
        rewiredController.SetButtonValue("Retarder2", ret2);
        rewiredController.SetButtonValue("Retarder3", ret3);
        rewiredController.SetButtonValue("Retarder4", ret4);
        rewiredController.SetButtonValue("Retarder5", ret5);
    }
}
