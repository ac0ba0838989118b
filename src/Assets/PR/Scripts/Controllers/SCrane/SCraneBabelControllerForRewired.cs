/*
 * Maps the crane simulator's hardware signals, read through BabelInput, onto named buttons and
 * axes of a Rewired custom controller. Each GetInputsFromHardware pass writes the lights, d-pad,
 * numpad, camera, instructor-panel and joystick inputs in that order. It then writes the escape,
 * horn, key, speed-mode, brake and throttle values. The numpad and camera selectors are single raw
 * numbers fanned out into mutually exclusive buttons. The light, joystick and horn parts are
 * virtual so subclasses can change them.
 */
using Rewired;

public class SCraneBabelControllerForRewired : AbstractBabelControllerForRewiredBase {
    public override void GetInputsFromHardware() {
        LightInputs();
        ArrowKeyInputs();
        NumpadInputs();
        CameraInputs();
        InstructorPanelInputs();
        JoystickInputs();

        // Escape fires on the exit signal or when DPadUp and DPadDown are held together. Only the
        // primary d-pad signals count here.
        rewiredController.SetButtonValue("Escape", BabelInput.GetButtonValue(BabelSignal.SimulationExit) || (BabelInput.GetButtonValue(BabelSignal.DPadUp) && BabelInput.GetButtonValue(BabelSignal.DPadDown)));
        // The horn here follows only the claxon signals, with no truck-event signals added.
        rewiredController.SetButtonValue("Horn", IsClaxonEnabled());
        SetButton("Key1", BabelSignal.Key1);
        SetButton("Key2", BabelSignal.Key2);
        // The RabbitMode signal is written under the name RabbitCrane, and there is no inverse
        // turtle button.
        SetButton("RabbitCrane", BabelSignal.RabbitMode);
        SetAxis("Brake", BabelSignal.Brake);        

        // Throttle is copied from GetAxisValue without going through SetAxis.
        rewiredController.SetAxisValue("Throttle", BabelInput.GetAxisValue(BabelSignal.Throttle));
    }

    /// <summary>
    /// The four stick axes pass the range arguments 0, 1, -1, 1 to SetAxis. The method is virtual
    /// so a subclass can remap the sticks.
    /// </summary>
    protected virtual void JoystickInputs() {
        SetAxis("LeftJoyStickX", BabelSignal.LeftStickX, 0f, 1f, -1f, 1f);
        SetAxis("LeftJoyStickY", BabelSignal.LeftStickY, 0f, 1f, -1f, 1f);
        SetAxis("RightJoyStickX", BabelSignal.RightStickX, 0f, 1f, -1f, 1f);
        SetAxis("RightJoyStickY", BabelSignal.RightStickY, 0f, 1f, -1f, 1f);
    }

    /// <summary>
    /// Only work and rotary lights are mapped on this controller. The method is virtual so a
    /// subclass can change the set.
    /// </summary>
    protected virtual void LightInputs() {     
        SetButton("FrontWorkLights", BabelSignal.FrontWorkLights);
        SetButton("BackWorkLights", BabelSignal.BackWorkLights);
        SetButton("RotaryLights", BabelSignal.RotaryLights);
    }

    /// <summary>
    /// Codes 1 to 9 press Num1 to Num9, 10 presses Num0, 11 presses EraseNum and 12 presses Menu
    /// Accept. The int cast truncates, and any other code leaves every numpad button false.
    /// </summary>
    private void NumpadInputs() {
        var numpad = (int) BabelInput.GetRawValue(BabelSignal.NumpadNum);
        rewiredController.SetButtonValue("Num1", numpad == 1);
        rewiredController.SetButtonValue("Num2", numpad == 2);
        rewiredController.SetButtonValue("Num3", numpad == 3);
        rewiredController.SetButtonValue("Num4", numpad == 4);
        rewiredController.SetButtonValue("Num5", numpad == 5);
        rewiredController.SetButtonValue("Num6", numpad == 6);
        rewiredController.SetButtonValue("Num7", numpad == 7);
        rewiredController.SetButtonValue("Num8", numpad == 8);
        rewiredController.SetButtonValue("Num9", numpad == 9);
        rewiredController.SetButtonValue("Num0", numpad == 10);
        rewiredController.SetButtonValue("EraseNum", numpad == 11);
        rewiredController.SetButtonValue("Menu Accept", numpad == 12);
    }

    /// <summary>
    /// Codes 1 to 8 select an external camera and 9 selects Driving. Any other code leaves all nine
    /// false.
    /// </summary>
    private void CameraInputs() {
        var cameraView = (int) BabelInput.GetRawValue(BabelSignal.CameraView);
        rewiredController.SetButtonValue("ExternalCam1", cameraView == 1);
        rewiredController.SetButtonValue("ExternalCam2", cameraView == 2);
        rewiredController.SetButtonValue("ExternalCam3", cameraView == 3);
        rewiredController.SetButtonValue("ExternalCam4", cameraView == 4);
        rewiredController.SetButtonValue("ExternalCam5", cameraView == 5);
        rewiredController.SetButtonValue("ExternalCam6", cameraView == 6);
        rewiredController.SetButtonValue("ExternalCam7", cameraView == 7);
        rewiredController.SetButtonValue("ExternalCam8", cameraView == 8);
        rewiredController.SetButtonValue("Driving", cameraView == 9);

        // HookCamera is a separate button, set independently of the camera selector value.
        SetButton("HookCamera", BabelSignal.HookCamera);
    }

    /// <summary>
    /// Each direction is pressed when either of its two source signals is held.
    /// </summary>
    private void ArrowKeyInputs() {
        rewiredController.SetButtonValue("DPadDown", BabelInput.GetButtonValue(BabelSignal.DPadDown) || BabelInput.GetButtonValue(BabelSignal.DPadDown1));
        rewiredController.SetButtonValue("DPadUp", BabelInput.GetButtonValue(BabelSignal.DPadUp) || BabelInput.GetButtonValue(BabelSignal.DPadUp1));
        rewiredController.SetButtonValue("DPadRight", BabelInput.GetButtonValue(BabelSignal.DPadRight) || BabelInput.GetButtonValue(BabelSignal.DPadRight1));
        rewiredController.SetButtonValue("DPadLeft", BabelInput.GetButtonValue(BabelSignal.DPadLeft) || BabelInput.GetButtonValue(BabelSignal.DPadLeft1));
        rewiredController.SetButtonValue("DPadCenter", BabelInput.GetButtonValue(BabelSignal.DPadCenter) || BabelInput.GetButtonValue(BabelSignal.DPadCenter1));
    }

    /// <summary>
    /// Instructor-side controls; unlike MaqSim, there is no platform emergency stop here.
    /// </summary>
    private void InstructorPanelInputs() {
        SetButton("MuteSound", BabelSignal.MuteSound);
        SetButton("Logout", BabelSignal.Logout);
        SetAxis("PlatformSpeed", BabelSignal.PlatformSpeedInput);
    }

    public override string GetControllerName() {
        return "BabelSCrane";
    }

    /// <summary>
    /// The gear-axis remap, automatic-mode and sequential-gear steps do nothing for the crane.
    /// </summary>
    protected override void RemapGearAxisToButtons() {
    }
    protected override void SetAutomaticMode() {
    }
    protected override void SetSecuencialGears() {
    }

    /// <summary>
    /// True when any of the four claxon signals is held.
    /// </summary>
    protected virtual bool IsClaxonEnabled() {
        return BabelInput.GetButtonValue(BabelSignal.Claxon) || BabelInput.GetButtonValue(BabelSignal.Claxon1) ||
               BabelInput.GetButtonValue(BabelSignal.Claxon2) || BabelInput.GetButtonValue(BabelSignal.Claxon3);
    }

    protected void SetRPMWheel() {        
    }
}
