/// <summary>
/// Maps the MaqSim hardware signals, read through BabelInput, onto named buttons and axes of a
/// Rewired custom controller on each GetInputsFromHardware call. A pass writes the lights, d-pad,
/// numpad and camera buttons first, then instructor, ignition, brake and wiper inputs. It finishes
/// with MachineryInputs for drive, hydraulic and work-mode controls. The numpad and camera
/// selectors each arrive as one raw number and are fanned out into mutually exclusive buttons.
/// Several mode buttons are derived as the state in which no other option is held. LightInputs,
/// MachineryInputs and IsClaxonEnabled are virtual, so subclasses can change those parts of the
/// mapping.
/// </summary>
public class MaqSimBabelControllerForRewired : AbstractBabelControllerForRewiredBase {
    public override void GetInputsFromHardware() {
        LightInputs();
        ArrowKeyInputs();
        NumpadInputs();
        CameraInputs();

        SetButton("MuteSound", BabelSignal.MuteSound);
        SetButton("Logout", BabelSignal.Logout);
        SetButton("PlatformEmergencyStop", BabelSignal.PlatformEmergencyStop);
        SetAxis("PlatformSpeed", BabelSignal.PlatformSpeedInput);

        // Escape fires on the exit signal or when DPadUp and DPadDown are held together. Only the
        // primary d-pad signals count here, not DPadUp1 or DPadDown1.
        rewiredController.SetButtonValue("Escape", BabelInput.GetButtonValue(BabelSignal.SimulationExit) || (BabelInput.GetButtonValue(BabelSignal.DPadUp) && BabelInput.GetButtonValue(BabelSignal.DPadDown)));
        // Horn also sounds for the NewTruck and NewTruck1 signals, in addition to any claxon
        // reported by IsClaxonEnabled.
        rewiredController.SetButtonValue("Horn", IsClaxonEnabled() || BabelInput.GetButtonValue(BabelSignal.NewTruck) || BabelInput.GetButtonValue(BabelSignal.NewTruck1));
        rewiredController.SetButtonValue("EndOfTruck", BabelInput.GetButtonValue(BabelSignal.EndTruck) || BabelInput.GetButtonValue(BabelSignal.EndTruck1));
        SetButton("Key1", BabelSignal.Key1);
        // Key2 is held off while EmergEngineStop is held, whatever the Key2 signal says.
        rewiredController.SetButtonValue("Key2", BabelInput.GetButtonValue(BabelSignal.Key2) && !BabelInput.GetButtonValue(BabelSignal.EmergEngineStop));
        SetButton("Belt", BabelSignal.Belt);
        SetButton("RabbitMode", BabelSignal.RabbitMode);
        // TurtleMode is always the inverse of RabbitMode, so exactly one of the two is true.
        rewiredController.SetButtonValue("TurtleMode", !BabelInput.GetButtonValue(BabelSignal.RabbitMode));
        SetAxis("RpmHandler", BabelSignal.RPMVibration);
        // Throttle is copied from GetAxisValue directly rather than through SetAxis.
        rewiredController.SetAxisValue("Throttle", BabelInput.GetAxisValue(BabelSignal.Throttle));
        SetAxis("Brake", BabelSignal.Brake);
        SetButton("HandBrake", BabelSignal.HandBrake);
        // HandBrake and ParkingBrake both follow the HandBrake signal, and MachineryInputs writes
        // ParkingBrake again from the same signal.
        SetButton("ParkingBrake", BabelSignal.HandBrake);
        SetButton("Wiper1", BabelSignal.Wiper1);
        // Wiper2 is on for either the Wiper2 signal or the generic Wiper signal.
        rewiredController.SetButtonValue("Wiper2", BabelInput.GetButtonValue(BabelSignal.Wiper2) || BabelInput.GetButtonValue(BabelSignal.Wiper));
        SetButton("Wiper3", BabelSignal.Wiper3);
        MachineryInputs();
    }

    /// <summary>
    /// Writes the drive, brake, hydraulic and work-mode inputs at the end of each pass. A subclass
    /// may override it to replace this set.
    /// </summary>
    protected virtual void MachineryInputs() {
        SetAxis("RetarderPedal", BabelSignal.Clutch);
        // Tracks and joysticks pass the range arguments 0, 1, -1, 1 to SetAxis, the same numbers
        // used elsewhere with MathUtils.Scale to turn 0..1 into -1..1.
        SetAxis("TracksRight", BabelSignal.RightTrack, 0f, 1f, -1f, 1f);
        SetAxis("TracksLeft", BabelSignal.LeftTrack, 0f, 1f, -1f, 1f);
        SetAxis("LeftJoyStickX", BabelSignal.LeftStickX, 0f, 1f, -1f, 1f);
        SetAxis("LeftJoyStickY", BabelSignal.LeftStickY, 0f, 1f, -1f, 1f);
        SetAxis("RightJoyStickX", BabelSignal.RightStickX, 0f, 1f, -1f, 1f);
        SetAxis("RightJoyStickY", BabelSignal.RightStickY, 0f, 1f, -1f, 1f);
        SetAxis("EmergencyBrake", BabelSignal.EmergencyBrake);
        SetAxis("AuxBrake", BabelSignal.BrakeMec);

        // SetRPMWheel writes HandAccelerator before the base ScaleWheelValue step runs.
        SetRPMWheel();
        ScaleWheelValue();

        SetButton("EngineBrake", BabelSignal.EngineBrake);
        SetButton("Reverse", BabelSignal.ReverseGear);
        SetButton("Neutral", BabelSignal.GearNeutral);
        SetButton("Drive", BabelSignal.ForwardGear);
        SetButton("BucketLocked", BabelSignal.BucketLocked);
        SetButton("HeavyLoadMode", BabelSignal.HeavyLoadMode);
        SetButton("EcoMode", BabelSignal.EcoMode);
        // PowerMode is the default engine mode: it is true only when neither EcoMode nor
        // HighPowerMode is held. With one selector signal at a time, exactly one of the three mode
        // buttons is true.
        rewiredController.SetButtonValue("PowerMode", !BabelInput.GetButtonValue(BabelSignal.EcoMode) && !BabelInput.GetButtonValue(BabelSignal.HighPowerMode));
        SetButton("HighPowerMode", BabelSignal.HighPowerMode);
        SetButton("BoomPrority", BabelSignal.BoomPriority);
        SetButton("SwingPriority", BabelSignal.SwingPriority);
        // EqualPriority is likewise true only when neither boom priority nor swing priority is
        // held.
        rewiredController.SetButtonValue("EqualPriority", !BabelInput.GetButtonValue(BabelSignal.BoomPriority) && !BabelInput.GetButtonValue(BabelSignal.SwingPriority));
        SetButton("AguilonMode", BabelSignal.BlockAguilonMode);
        SetButton("IdleMode", BabelSignal.IdleEngine);
        // The bucket signals go out as four separate buttons here, with no combined Dump axis.
        SetButton("DumpDown", BabelSignal.BucketDown);
        SetButton("DumpUp", BabelSignal.BucketUp);
        SetButton("FloatingDump", BabelSignal.FloatingDump);
        SetButton("FixedDump", BabelSignal.FixedDump);
        SetButton("LoadBrake", BabelSignal.LoadBrake);
        SetButton("ParkingBrake", BabelSignal.HandBrake);

        // The disabler signal is passed through uninverted under the name SpeedLimitDisabler.
        SetButton("SpeedLimitDisabler", BabelSignal.SpeedLimiterDisabler);
        SetButton("CruiseMode", BabelSignal.CruiseMode);
        SetButton("RetarderMode", BabelSignal.RetarderMode);
        SetButton("GrillsDry", BabelSignal.GrillsDry);
        SetButton("SetSpeed&SpeedDown", BabelSignal.SetOrSpeedDown);
        SetButton("SpeedUp", BabelSignal.SpeedUp);

        SetButton("BlockSticks", BabelSignal.BlockSticks);
        SetButton("GearShiftUp", BabelSignal.GearUp);
        SetButton("GearShiftDown", BabelSignal.GearDown);
        SetButton("Drive1", BabelSignal.Gear1);
        SetButton("Drive2", BabelSignal.Gear2);
        SetButton("FrontBrakesOn", BabelSignal.FrontBrakesOn);
        SetButton("LockedThrottle", BabelSignal.LockedThrottle);
        SetButton("ProgressiveGearUp", BabelSignal.ProgressiveGearUp);
        SetButton("ProgressiveGearDown", BabelSignal.ProgressiveGearDown);
        SetButton("FloatingMode", BabelSignal.FloatingMode);
        SetButton("BenchmarkSet", BabelSignal.BenchmarkSet);
        SetButton("InputsBlocked", BabelSignal.BlockInput);
        SetButton("KickOutBoom", BabelSignal.KickOutBoom);
        SetButton("KickOutBoomSave", BabelSignal.KickOutBoomSave);
        SetButton("KickOutBoomTop", BabelSignal.KickOutBoomTop);
        SetButton("KickOutBoomBottom", BabelSignal.KickOutBoomBottom);
        SetButton("KickOutBucket", BabelSignal.KickOutBucket);
        SetButton("KickOutBucketSave", BabelSignal.KickOutBucketSave);
        SetButton("KickOutBucketTop", BabelSignal.KickOutBucketTop);
        SetButton("KickOutBucketBottom", BabelSignal.KickOutBucketBottom);
        SetButton("HydraulicLock", BabelSignal.HydraulicLock);
        SetButton("StabilizerLeftUp", BabelSignal.StabilizerLeftUp);
        SetButton("StabilizerLeftDown", BabelSignal.StabilizerLeftDown);
        SetButton("StabilizerRightUp", BabelSignal.StabilizerRightUp);
        SetButton("StabilizerRightDown", BabelSignal.StabilizerRightDown);
        SetButton("RearCamera", BabelSignal.RCamera);
        SetButton("ParkingBrakeTest", BabelSignal.ParkingBrakeTest);

        SetButton("IncreaseARCSpeed", BabelSignal.IncreaseARCSpeed);
        SetButton("DecreaseARCSpeed", BabelSignal.DecreaseARCSpeed);
        SetButton("ActivateARC", BabelSignal.ActivateARC);
        SetButton("BackhoeMode", BabelSignal.BackhoeMode);
        SetButton("IsoSaeMode", BabelSignal.IsoSaeMode);

    }

    /// <summary>
    /// Writes the blinker, beam, work, rotating and fog light buttons. It is virtual so a subclass
    /// can replace the light set.
    /// </summary>
    protected virtual void LightInputs() {
        rewiredController.SetButtonValue("LeftBlinker", BabelInput.GetButtonValue(BabelSignal.LeftBlinker));
        rewiredController.SetButtonValue("RightBlinker", BabelInput.GetButtonValue(BabelSignal.RightBlinker));
        SetButton("Warning", BabelSignal.Warning);
        rewiredController.SetButtonValue("PositionLights", BabelInput.GetButtonValue(BabelSignal.PositionLights));
        rewiredController.SetButtonValue("BeamLights", BabelInput.GetButtonValue(BabelSignal.BeamLights));
        rewiredController.SetButtonValue("FullBeamLights", BabelInput.GetButtonValue(BabelSignal.FullBeamLights));
        rewiredController.SetButtonValue("LightsBurst", BabelInput.GetButtonValue(BabelSignal.LightsBurst));
        SetButton("FrontWorkLights", BabelSignal.FrontWorkLights);
        SetButton("BackWorkLights", BabelSignal.BackWorkLights);
        SetButton("RotatingLight", BabelSignal.RotaryLights);
        SetButton("FrontFogLights", BabelSignal.FrontFogLights);
        SetButton("BackFogLights", BabelSignal.FrontFogLights);
    }

    /// <summary>
    /// Fans the single NumpadNum raw value out to one button per code. Codes 1 to 9 select Num1 to
    /// Num9, 10 selects Num0, 11 selects EraseNum and 12 selects Menu Accept. Any other value, such
    /// as 0, leaves every numpad button false, and at most one is true per pass.
    /// </summary>
    private void NumpadInputs() {
        // The cast to int truncates toward zero, so a raw 2.9 counts as code 2.
        var numpad = (int)BabelInput.GetRawValue(BabelSignal.NumpadNum);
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
    /// Fans the CameraView raw value out the same way. Codes 1 to 8 select ExternalCam1 to
    /// ExternalCam8, 9 selects Driving, and any other value leaves all nine false.
    /// </summary>
    private void CameraInputs() {
        var cameraView = (int)BabelInput.GetRawValue(BabelSignal.CameraView);
        rewiredController.SetButtonValue("ExternalCam1", cameraView == 1);
        rewiredController.SetButtonValue("ExternalCam2", cameraView == 2);
        rewiredController.SetButtonValue("ExternalCam3", cameraView == 3);
        rewiredController.SetButtonValue("ExternalCam4", cameraView == 4);
        rewiredController.SetButtonValue("ExternalCam5", cameraView == 5);
        rewiredController.SetButtonValue("ExternalCam6", cameraView == 6);
        rewiredController.SetButtonValue("ExternalCam7", cameraView == 7);
        rewiredController.SetButtonValue("ExternalCam8", cameraView == 8);
        rewiredController.SetButtonValue("Driving", cameraView == 9);
    }

    /// <summary>
    /// Each d-pad direction is pressed when either of its two source signals is held.
    /// </summary>
    private void ArrowKeyInputs() {
        rewiredController.SetButtonValue("DPadDown", BabelInput.GetButtonValue(BabelSignal.DPadDown) || BabelInput.GetButtonValue(BabelSignal.DPadDown1));
        rewiredController.SetButtonValue("DPadUp", BabelInput.GetButtonValue(BabelSignal.DPadUp) || BabelInput.GetButtonValue(BabelSignal.DPadUp1));
        rewiredController.SetButtonValue("DPadRight", BabelInput.GetButtonValue(BabelSignal.DPadRight) || BabelInput.GetButtonValue(BabelSignal.DPadRight1));
        rewiredController.SetButtonValue("DPadLeft", BabelInput.GetButtonValue(BabelSignal.DPadLeft) || BabelInput.GetButtonValue(BabelSignal.DPadLeft1));
        rewiredController.SetButtonValue("DPadCenter", BabelInput.GetButtonValue(BabelSignal.DPadCenter) || BabelInput.GetButtonValue(BabelSignal.DPadCenter1));
    }

    public override string GetControllerName() {
        return "BabelMaqSim";
    }
    
    /// <summary>
    /// The gear-axis remap, automatic-mode and sequential-gear steps do nothing for this
    /// controller.
    /// </summary>
    protected override void RemapGearAxisToButtons() {
    }
    protected override void SetAutomaticMode() {
    }
    protected override void SetSecuencialGears() {
    }

    /// <summary>
    /// True when any of the four claxon signals is held. It is virtual so a subclass can change
    /// which signals sound the horn.
    /// </summary>
    protected virtual bool IsClaxonEnabled() {
        return BabelInput.GetButtonValue(BabelSignal.Claxon) || BabelInput.GetButtonValue(BabelSignal.Claxon1) ||
               BabelInput.GetButtonValue(BabelSignal.Claxon2) || BabelInput.GetButtonValue(BabelSignal.Claxon3);
    }

    /// <summary>
    /// Reads HandAccelerator with GetRawValue, taking its range as 0..6, and rescales it to 0..1
    /// with MathUtils.Scale. With a linear scale, a raw 3 gives 0.5 and a raw 6 gives 1.
    /// MachineryInputs calls it before ScaleWheelValue.
    /// </summary>
    protected void SetRPMWheel() {
        var rawValue = BabelInput.GetRawValue(BabelSignal.HandAccelerator);
        var value = MathUtils.Scale(rawValue, 0, 6, 0, 1);
        rewiredController.SetAxisValue("HandAccelerator", value);
    }
}
