/*
 * Feeds a BabelMilitary cabinet that comes in two hardware variants, RG31 or LMV. The variant is
 * chosen once in Initialize, by whether GearHw reads something other than -1.
 * GetInputsFromHardware always writes wheel, pedals, D-pad, differential locks, Escape, horn and
 * belt, then branches into that variant's lights, gearbox, ignition and wipers. The LMV branch
 * also owns two FilteredSignalEdge instances. Their OnHigh events flip latched PowerSwitch and
 * TransferBoxLow states, so those Rewired buttons toggle per event instead of following the raw
 * switch.
 */
using UnityEngine;

public class VALRETRABabelControllerForRewired : AbstractBabelControllerForRewiredBase //Dragon
{
    /// <summary>
    /// Only Initialize assigns this. It selects the RG31 or LMV branch of every read and decides
    /// whether the edge detectors exist.
    /// </summary>
    bool IsRg31;

    /// <summary>
    /// Edge detector over the Bateria button, created only when IsRg31 is false; its OnHigh flips
    /// _isPowerSwitchFlankedSignal.
    /// </summary>
    private FilteredSignalEdge _powerSwitchFlankedSignal;
    /// <summary>
    /// Latched PowerSwitch state. It starts false and is inverted on each OnHigh, so it is the
    /// value Rewired receives, not the raw switch.
    /// </summary>
    private bool _isPowerSwitchFlankedSignal = false;

    /// <summary>
    /// Edge detector over the TransferBoxLow button, created under the same LMV-only condition.
    /// </summary>
    private FilteredSignalEdge _transferBoxLowFlankedSignal;
    /// <summary>
    /// Latched TransferBoxLow state, toggled on each OnHigh and sent to Rewired from the handler.
    /// </summary>
    private bool _isTransferBoxLowFlankedSignal = false;

    public override void Initialize()
    {
        base.Initialize();

        //Detect if OK (VALRETRA)
        IsRg31 = !(BabelInput.GetRawValue(BabelSignal.GearHw) == -1); //If HW gear connected, bridge can be detected.

        // The detectors are built only for the LMV variant. If GearHw reads exactly -1 at
        // start-up, IsRg31 is false and this branch runs.
        if (!IsRg31)
        {
            _powerSwitchFlankedSignal = new FilteredSignalEdge(IsPowerSwitch, 0.01f, 0.01f);
            _powerSwitchFlankedSignal.OnHigh += ChangePowerSwitchFlankedSignal;

            _transferBoxLowFlankedSignal = new FilteredSignalEdge(IsTransferBoxLow, 0.01f, 0.01f);
            _transferBoxLowFlankedSignal.OnHigh += ChangeTransferBoxLowFlankedSignal;
        }
    }

    public override void Dispose()
    {
        base.Dispose();

        // Unsubscribes under the same IsRg31 test used in Initialize, so the detector fields are
        // touched only when they were created. This holds because nothing after Initialize
        // reassigns IsRg31.
        if (!IsRg31)
        {
            _powerSwitchFlankedSignal.OnHigh -= ChangePowerSwitchFlankedSignal;
            _transferBoxLowFlankedSignal.OnHigh -= ChangeTransferBoxLowFlankedSignal;
        }
    }

    /// <summary>
    /// Replaces the base read entirely, so the base blinker, D-pad and Clutch mapping is not
    /// applied; ScaleWheelValue is the only base mapping reused.
    /// </summary>
    public override void GetInputsFromHardware() //Dragon
    {
        ScaleWheelValue(); // Rango de 0,1 a -1,1
        SetPedals();
        SetCrosshead();
        SetDifferentialLock();

        // Both branches write Ignition, DashboardSwitch, gearbox buttons and HandBrake. Only the
        // LMV side writes ABS, heating, air levers and tyre pressure, and only RG31 writes
        // Blackout and Dash.
        if (IsRg31)
        {
            SetRG31Lights();
            SetRG31Gearbox();
            SetRG31IgnitionSystem();
            SetRG31Wipers();
            SetBlackoutSignals();
            // On RG31 the hand brake reads as pressed if either HandBrake or FRemolq is above 0.5.
            rewiredController.SetButtonValue("HandBrake", BabelInput.GetButtonValue(BabelSignal.HandBrake) || BabelInput.GetButtonValue(BabelSignal.FRemolq));
        }
        else
        {
            SetLMVLights();
            SetLMVGearbox();
            SetLMVIgnitionSystem();
            SetLMVWipers();
            // The detectors are advanced only here, once per read. In the LMV branch, PowerSwitch
            // and TransferBoxLow are written only from their OnHigh handlers, never from the raw
            // signals.
            SetLMVFlankedSignals();
            SetHeatingSignals();
            AirConditioningLMV();
            PressureLMV();
            rewiredController.SetButtonValue("ABS", BabelInput.GetButtonValue(BabelSignal.AbsInput));
            rewiredController.SetButtonValue("HandBrake", BabelInput.GetButtonValue(BabelSignal.HandBrake));
        }

        // Escape is the DPadUp plus DPadDown chord, the same as in the base class, and is written
        // for both variants.
        rewiredController.SetButtonValue("Escape", BabelInput.GetButtonValue(BabelSignal.DPadUp) && BabelInput.GetButtonValue(BabelSignal.DPadDown));
        rewiredController.SetButtonValue("Claxon", BabelInput.GetButtonValue(BabelSignal.Claxon));
        rewiredController.SetButtonValue("Belt", BabelInput.GetButtonValue(BabelSignal.Belt));
    }

    /// <summary>
    /// RG31 only. BlackSwi also gates every RG31 light in SetRG31Lights, so pressing it sets
    /// Blackout and turns those light outputs off in the same read.
    /// </summary>
    private void SetBlackoutSignals() // DRAGON
    {
        rewiredController.SetButtonValue("Blackout", BabelInput.GetButtonValue(BabelSignal.BlackSwi));
        rewiredController.SetButtonValue("Dash", BabelInput.GetButtonValue(BabelSignal.DashBut));
    }

    /// <summary>
    /// LMV only; the three heating switches map one to one.
    /// </summary>
    private void SetHeatingSignals() //DRAGON
    {
        rewiredController.SetButtonValue("MirrorHeating", BabelInput.GetButtonValue(BabelSignal.MirrorHeating));
        rewiredController.SetButtonValue("WindshieldHeating", BabelInput.GetButtonValue(BabelSignal.WindshieldHeating));
        rewiredController.SetButtonValue("AuxHeating", BabelInput.GetButtonValue(BabelSignal.AuxHeating));
    }

    /// <summary>
    /// Shared by both variants: the front, longitudinal and rear lock buttons come from DifDel,
    /// DifLong and DifTras.
    /// </summary>
    private void SetDifferentialLock()
    {
        rewiredController.SetButtonValue("DiffLockForward", BabelInput.GetButtonValue(BabelSignal.DifDel));
        rewiredController.SetButtonValue("DiffLockLong", BabelInput.GetButtonValue(BabelSignal.DifLong));
        rewiredController.SetButtonValue("DiffLockRear", BabelInput.GetButtonValue(BabelSignal.DifTras));
    }

    /// <summary>
    /// Re-creates the base D-pad mapping and head-out chords, since this class does not call the
    /// base read. Holding DPadLeft with DPadDown sets DPadLeft, DPadDown and HeadOutLeft at once.
    /// </summary>
    private void SetCrosshead()
    {
        rewiredController.SetButtonValue("DPadDown", BabelInput.GetButtonValue(BabelSignal.DPadDown));
        rewiredController.SetButtonValue("DPadUp", BabelInput.GetButtonValue(BabelSignal.DPadUp));
        rewiredController.SetButtonValue("DPadRight", BabelInput.GetButtonValue(BabelSignal.DPadRight));
        rewiredController.SetButtonValue("DPadLeft", BabelInput.GetButtonValue(BabelSignal.DPadLeft));
        rewiredController.SetButtonValue("DPadCenter", BabelInput.GetButtonValue(BabelSignal.DPadCenter));

        rewiredController.SetButtonValue("HeadOutLeft", BabelInput.GetButtonValue(BabelSignal.DPadLeft) && BabelInput.GetButtonValue(BabelSignal.DPadDown));
        rewiredController.SetButtonValue("HeadOutRight", BabelInput.GetButtonValue(BabelSignal.DPadRight) && BabelInput.GetButtonValue(BabelSignal.DPadDown));
    }

    /// <summary>
    /// RG31 passes its two wiper signals straight through, with Wiper2 feeding the Rewired Wiper3
    /// button.
    /// </summary>
    private void SetRG31Wipers()
    {
        rewiredController.SetButtonValue("Wiper1", BabelInput.GetButtonValue(BabelSignal.Wiper1));
        rewiredController.SetButtonValue("Wiper3", BabelInput.GetButtonValue(BabelSignal.Wiper2));
    }

    /// <summary>
    /// LMV wipers decode a selector. Wiper0 pressed turns both outputs off; otherwise Wiper1
    /// pressed gives Wiper1, and neither pressed gives Wiper3. The two outputs are never true
    /// together.
    /// </summary>
    private void SetLMVWipers()
    {
        rewiredController.SetButtonValue("Wiper1", !BabelInput.GetButtonValue(BabelSignal.Wiper0) && BabelInput.GetButtonValue(BabelSignal.Wiper1));
        rewiredController.SetButtonValue("Wiper3", !BabelInput.GetButtonValue(BabelSignal.Wiper0) && !BabelInput.GetButtonValue(BabelSignal.Wiper1));
    }

    /// <summary>
    /// LMV ignition reads Arranque for Ignition and Key for DashboardSwitch.
    /// </summary>
    private void SetLMVIgnitionSystem()
    {
        rewiredController.SetButtonValue("Ignition", BabelInput.GetButtonValue(BabelSignal.Arranque));
        rewiredController.SetButtonValue("DashboardSwitch", BabelInput.GetButtonValue(BabelSignal.Key));
    }

    /// <summary>
    /// RG31 adds battery up and down from ManiUp and ManiDown and uses Baton for the dashboard
    /// switch.
    /// </summary>
    private void SetRG31IgnitionSystem()
    {
        rewiredController.SetButtonValue("Ignition", BabelInput.GetButtonValue(BabelSignal.MotorOn));
        rewiredController.SetButtonValue("BatteryUp", BabelInput.GetButtonValue(BabelSignal.ManiUp));
        rewiredController.SetButtonValue("BatteryDown", BabelInput.GetButtonValue(BabelSignal.ManiDown));
        rewiredController.SetButtonValue("DashboardSwitch", BabelInput.GetButtonValue(BabelSignal.Baton));
    }

    /// <summary>
    /// Both pedal axes pass through raw, with no rescaling.
    /// </summary>
    private void SetPedals()
    {
        rewiredController.SetAxisValue("Brake", BabelInput.GetAxisValue(BabelSignal.Brake));
        rewiredController.SetAxisValue("Throttle", BabelInput.GetAxisValue(BabelSignal.Throttle));
    }

    /// <summary>
    /// PositionLights also reports on when only BeamLights is on. Full beam and burst need that
    /// same position-or-beam condition, so FullBeamLights pressed with both of those off gives
    /// false.
    /// </summary>
    private void SetLMVLights()
    {
        rewiredController.SetButtonValue("LeftBlinker", BabelInput.GetButtonValue(BabelSignal.LeftBlinker));
        rewiredController.SetButtonValue("RightBlinker", BabelInput.GetButtonValue(BabelSignal.RightBlinker));
        rewiredController.SetButtonValue("FrontFogLights", BabelInput.GetButtonValue(BabelSignal.FrontFogLights));
        rewiredController.SetButtonValue("BackFogLights", BabelInput.GetButtonValue(BabelSignal.BackFogLights));
        rewiredController.SetButtonValue("PositionLights", BabelInput.GetButtonValue(BabelSignal.PositionLights) || BabelInput.GetButtonValue(BabelSignal.BeamLights));
        rewiredController.SetButtonValue("BeamLights", BabelInput.GetButtonValue(BabelSignal.BeamLights));
        rewiredController.SetButtonValue("FullBeamLights", BabelInput.GetButtonValue(BabelSignal.FullBeamLights) && (BabelInput.GetButtonValue(BabelSignal.PositionLights) || BabelInput.GetButtonValue(BabelSignal.BeamLights)));
        rewiredController.SetButtonValue("LightsBurst", BabelInput.GetButtonValue(BabelSignal.LightsBurst) && (BabelInput.GetButtonValue(BabelSignal.PositionLights) || BabelInput.GetButtonValue(BabelSignal.BeamLights)));
        rewiredController.SetButtonValue("Warning", BabelInput.GetButtonValue(BabelSignal.Warning));
    }

    /// <summary>
    /// Each output is suppressed while BlackSwi reads pressed. Beam, full beam and burst also need
    /// PositionLights itself, whereas the LMV side accepts beam instead.
    /// </summary>
    private void SetRG31Lights()
    {
        rewiredController.SetButtonValue("LeftBlinker", BabelInput.GetButtonValue(BabelSignal.LeftBlinker) && !BabelInput.GetButtonValue(BabelSignal.BlackSwi));
        rewiredController.SetButtonValue("RightBlinker", BabelInput.GetButtonValue(BabelSignal.RightBlinker) && !BabelInput.GetButtonValue(BabelSignal.BlackSwi));
        rewiredController.SetButtonValue("FrontFogLights", BabelInput.GetButtonValue(BabelSignal.FrontFogLights) && !BabelInput.GetButtonValue(BabelSignal.BlackSwi));
        rewiredController.SetButtonValue("BackFogLights", BabelInput.GetButtonValue(BabelSignal.FrontFogLights) && !BabelInput.GetButtonValue(BabelSignal.BlackSwi));
        rewiredController.SetButtonValue("PositionLights", BabelInput.GetButtonValue(BabelSignal.PositionLights) && !BabelInput.GetButtonValue(BabelSignal.BlackSwi));
        rewiredController.SetButtonValue("BeamLights", BabelInput.GetButtonValue(BabelSignal.BeamLights) && BabelInput.GetButtonValue(BabelSignal.PositionLights) && !BabelInput.GetButtonValue(BabelSignal.BlackSwi));
        rewiredController.SetButtonValue("FullBeamLights", BabelInput.GetButtonValue(BabelSignal.FullBeamLights) && BabelInput.GetButtonValue(BabelSignal.PositionLights) && !BabelInput.GetButtonValue(BabelSignal.BlackSwi));
        rewiredController.SetButtonValue("LightsBurst", BabelInput.GetButtonValue(BabelSignal.LightsBurst) && BabelInput.GetButtonValue(BabelSignal.PositionLights) && !BabelInput.GetButtonValue(BabelSignal.BlackSwi));
        rewiredController.SetButtonValue("Warning", BabelInput.GetButtonValue(BabelSignal.Warning) && !BabelInput.GetButtonValue(BabelSignal.BlackSwi));
    }

    /// <summary>
    /// LMV has one Babel signal per gear position, mapped one to one. TransferBoxLow is not set
    /// here because its toggle handler writes it.
    /// </summary>
    private void SetLMVGearbox()
    {
        rewiredController.SetButtonValue("Drive", BabelInput.GetButtonValue(BabelSignal.GearD));
        rewiredController.SetButtonValue("Neutral", BabelInput.GetButtonValue(BabelSignal.GearN));
        rewiredController.SetButtonValue("Reverse", BabelInput.GetButtonValue(BabelSignal.GearR));
        rewiredController.SetButtonValue("Drive1", BabelInput.GetButtonValue(BabelSignal.Gear1));
        rewiredController.SetButtonValue("Drive2", BabelInput.GetButtonValue(BabelSignal.Gear2));
        rewiredController.SetButtonValue("Drive3", BabelInput.GetButtonValue(BabelSignal.Gear3));
    }

    private void SetRG31Gearbox()
    {
        // GearHw is a position number rounded to an int: 2 is Reverse, 3 Neutral, 4 Drive, and 5
        // to 8 Drive1 to Drive4. A raw 5.2 rounds to 5 and sets only Drive1; any other value,
        // including -1, leaves all seven false.
        int gear = Mathf.RoundToInt(BabelInput.GetRawValue(BabelSignal.GearHw));
        rewiredController.SetButtonValue("Reverse", gear == 2);
        rewiredController.SetButtonValue("Neutral", gear == 3);
        rewiredController.SetButtonValue("Drive", gear == 4);
        rewiredController.SetButtonValue("Drive1", gear == 5);
        rewiredController.SetButtonValue("Drive2", gear == 6);
        rewiredController.SetButtonValue("Drive3", gear == 7);
        rewiredController.SetButtonValue("Drive4", gear == 8);
        // Unlike LMV, RG31 reports both transfer box positions directly from the switches.
        rewiredController.SetButtonValue("TransferBoxHigh", BabelInput.GetButtonValue(BabelSignal.TransferBoxHigh));
        rewiredController.SetButtonValue("TransferBoxLow", BabelInput.GetButtonValue(BabelSignal.TransferBoxLow));
    }

    /// <summary>
    /// The four analog air levers pass through raw; the switch and fan speed selectors use the 0.5
    /// threshold.
    /// </summary>
    private void AirConditioningLMV()
    {
        rewiredController.SetAxisValue("AirLever1", BabelInput.GetAxisValue(BabelSignal.AirLever1));
        rewiredController.SetAxisValue("AirLever2", BabelInput.GetAxisValue(BabelSignal.AirLever2));
        rewiredController.SetAxisValue("AirLever3", BabelInput.GetAxisValue(BabelSignal.AirLever3));
        rewiredController.SetAxisValue("AirLever4", BabelInput.GetAxisValue(BabelSignal.AirLever4));
        rewiredController.SetButtonValue("AirSwitch", BabelInput.GetButtonValue(BabelSignal.AirSwitch));
        rewiredController.SetButtonValue("FanSpeed0", BabelInput.GetButtonValue(BabelSignal.FanSpeed0));
        rewiredController.SetButtonValue("FanSpeed1", BabelInput.GetButtonValue(BabelSignal.FanSpeed1));
    }

    /// <summary>
    /// LMV only: each tyre pressure mode and inflation command maps one to one.
    /// </summary>
    private void PressureLMV()
    {
        rewiredController.SetButtonValue("RoadTirePressure", BabelInput.GetButtonValue(BabelSignal.InflationRoad));
        rewiredController.SetButtonValue("TrailTirePressure", BabelInput.GetButtonValue(BabelSignal.InflationTrail));
        rewiredController.SetButtonValue("SandTirePressure", BabelInput.GetButtonValue(BabelSignal.InflationSand));
        rewiredController.SetButtonValue("CriticTirePressure", BabelInput.GetButtonValue(BabelSignal.InflationCritic));
        rewiredController.SetButtonValue("InflationOn", BabelInput.GetButtonValue(BabelSignal.InflationOn));
        rewiredController.SetButtonValue("InflationLoad", BabelInput.GetButtonValue(BabelSignal.InflationLoad));
        rewiredController.SetButtonValue("InflationStandBy", BabelInput.GetButtonValue(BabelSignal.InflationStandBy));
    }

    private void SetLMVFlankedSignals()
    {
        _powerSwitchFlankedSignal.Update();
        _transferBoxLowFlankedSignal.Update();
    }

    /// <summary>
    /// Condition delegate given to the power-switch edge detector; it reads Bateria as a button.
    /// </summary>
    private bool IsPowerSwitch()
    {
        return BabelInput.GetButtonValue(BabelSignal.Bateria);
    }
    /// <summary>
    /// Condition delegate for the transfer-box detector, read with the same above-0.5 threshold.
    /// </summary>
    private bool IsTransferBoxLow()
    {
        return BabelInput.GetButtonValue(BabelSignal.TransferBoxLow);
    }
    /// <summary>
    /// Toggles on each OnHigh: starting from false, two events give true and then false again, so
    /// the Rewired PowerSwitch holds its state between presses.
    /// </summary>
    private void ChangePowerSwitchFlankedSignal()
    {
        _isPowerSwitchFlankedSignal = !_isPowerSwitchFlankedSignal;
        rewiredController.SetButtonValue("PowerSwitch", _isPowerSwitchFlankedSignal);
    }
    /// <summary>
    /// Same toggle for TransferBoxLow, which is the only LMV source of that button.
    /// </summary>
    private void ChangeTransferBoxLowFlankedSignal()
    {
        _isTransferBoxLowFlankedSignal = !_isTransferBoxLowFlankedSignal;
        rewiredController.SetButtonValue("TransferBoxLow", _isTransferBoxLowFlankedSignal);
    }

    /// <summary>
    /// This name differs from the base class's "Babel".
    /// </summary>
    public override string GetControllerName()
    {
        return "BabelMilitary";
    }
}
