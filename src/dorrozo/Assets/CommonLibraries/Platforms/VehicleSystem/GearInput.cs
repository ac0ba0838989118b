/*
 * Maps gear-related buttons onto the gearbox and the gear preselector. In manual mode, each frame
 * handles preselection and shift buttons, while the gear stick position is applied only on stick
 * button presses, after spawn completes, after a clutch repair and once in Init. In automatic
 * mode, each frame applies the stick mode, optional handbrake parking and auto/manual button, mode
 * shifts and sequential shifts. Init must resolve the gearbox before the first stick sync.
 */
using System;
using System.Collections.Generic;
using Rewired;
using UnityEngine;
using UnityEngine.Serialization;
using Zenject;

namespace VehicleDynamics.Input
{
  [System.Serializable]
  public class GearInput : BaseInputModule
  {
    [ActionIdProperty(typeof (RewiredActions))]
    public int secuencialGearNeutral = 47;
    [ActionIdProperty(typeof (RewiredActions))]
    public int secuencialGearEnabled = 379;
    [FormerlySerializedAs("hasManualGearShift")]
    public bool hasManualPreselectorShift = true;
    public List<BaseInputModule.SeveralInputToValue> gearStick;
    public BaseInputModule.InputToValue[] gearShift;
    [FormerlySerializedAs("gearShiftUnit")]
    public List<BaseInputModule.InputToValue> preselectorShiftUnit;
    public List<BaseInputModule.InputToValue> automaticStick;
    public BaseInputModule.InputToDefaultValue HandbrakeStick = new BaseInputModule.InputToDefaultValue("HandbrakeParking", 468);
    public bool hasHandbrakeParking;
    /// <summary>
    /// Remembers that the handbrake stick was applied, so the release is sent once and the
    /// auto/manual button is ignored while parked.
    /// </summary>
    private GearInput.HandbrakeParkingState _handbrakeParkingState;
    public BaseInputModule.InputToDefaultValue AutoManualButton = new BaseInputModule.InputToDefaultValue("AutoManual", 470);
    public bool hasAutoManualButton;
    public bool hasAutomaticGearShift = true;
    public List<BaseInputModule.InputToValue> automaticShiftUnit;
    public bool hasSecuencialGearShiftAutomaticMode;
    public List<BaseInputModule.InputToValue> secuencialGearShiftAutomaticMode;
    /// <summary>
    /// Holds every action id used by any gear-stick entry, without duplicates; filled in
    /// SubscribeToActions and used again in Dispose.
    /// </summary>
    private HashSet<int> gearStickActionsId;
    /// <summary>
    /// Seconds the neutral button must be held before a press preselects neutral instead of
    /// clearing the preselection.
    /// </summary>
    private readonly float secuencialGearNeutralLongPressedTime = 0.5f;
    private IGearbox gearbox;
    private IGearPreselector preselector;
    /// <summary>
    /// Filled by injection; SubscribeToEvents reads it during Init, so injection has to happen
    /// first.
    /// </summary>
    [Inject]
    private IVehicleService vehicleService;

    public override void Init(
      IVehicle v,
      TellaDor.Services.IInputService inputService)
    {
      base.Init(v, inputService);
      // Accessors come first because the gear-stick sync at the end of Init needs the gearbox.
      this.GetAccessors();
      this.SubscribeToEvents();
      this.SubscribeToActions();
      this.UpdateManualGearByGearStick();
    }

    private void SubscribeToEvents()
    {
      this.vehicleService.OnCompletedSpawn += new System.Action(this.UpdateManualGearByGearStick);
      // Listens on the main vehicle's breakdown controller from the service, not on the vehicle
      // passed to Init.
      this.vehicleService.MainVehicle.BreakdownController.OnRepaired += new System.Action<VehicleDynamics.Breakdown.Breakdown>(this.OnCluthRepair);
    }

    private void OnCluthRepair(VehicleDynamics.Breakdown.Breakdown breakdown)
    {
      if (breakdown.Id != VehicleDynamics.Breakdown.Id.ClutchBroken)
        return;
      this.UpdateManualGearByGearStick();
    }

    private void GetAccessors()
    {
      // With both flags false the gearbox stays null, which makes Update and the gear-stick sync
      // return at once.
      if (!this.hasManualPreselectorShift && !this.hasAutomaticGearShift)
        return;
      this.gearbox = this.vehicle.GetInteriorComponent<IGearbox>();
      this.preselector = this.vehicle.GetInteriorComponent<IGearPreselector>();
    }

    public override void Update()
    {
      if (!this.enabled || this.gearbox == null)
        return;
      this.SetGearbox();
    }

    private void SetGearbox()
    {
      if (this.IsManual())
      {
        this.SetPreselectorShift();
        this.SetGearShift();
      }
      else
      {
        this.SetAutomaticGear();
        this.SetAutomaticModeShift();
        this.SetSecuencialGearShift();
      }
    }

    protected void SetManualGear()
    {
      // The first entry whose actions are all held wins, and an entry with no actions counts as
      // matching. When the gearbox accepts the gear, any preselected gear is cleared.
      foreach (BaseInputModule.SeveralInputToValue severalInputToValue in this.gearStick)
      {
        bool flag = true;
        int length = severalInputToValue.actionsId.Length;
        for (int index = 0; index < length; ++index)
        {
          int actionId = severalInputToValue.actionsId[index];
          if (!this.IsButton(actionId))
          {
            flag = false;
            break;
          }
        }
        if (flag)
        {
          if (this.gearbox.SetManualGear(severalInputToValue.value))
            this.preselector.ResetPreseletedGear();
          break;
        }
      }
    }

    protected void SetPreselectorShift()
    {
      if (!this.hasManualPreselectorShift)
        return;
      // Press time is split into bands. Under 0.01 counts as not pressed, so the enable and
      // preselect buttons are read; from 0.01 up to 0.5 the preselection is cleared; above 0.5
      // neutral is preselected; exactly 0.5 does neither. Held 0.3 s clears it, held 0.8 s selects
      // neutral.
      float num = Convert.ToSingle(this.inputService.GetButtonTimePressed(this.secuencialGearNeutral));
      if ((double) num < 0.0099999997764825821)
      {
        this.preselector.SetPreselectedGearEnabled(this.IsButton(this.secuencialGearEnabled));
        this.SetListValue(this.preselectorShiftUnit, new Action<int>(this.preselector.PreselectGear));
      }
      else if ((double) num < (double) this.secuencialGearNeutralLongPressedTime)
        this.preselector.ResetPreseletedGear();
      else if ((double) num > (double) this.secuencialGearNeutralLongPressedTime)
        this.preselector.PreselectNeutral();
    }

    private void SetGearShift()
    {
      foreach (BaseInputModule.InputToValue inputToValue in this.gearShift)
      {
        // Every entry is checked, so two shift buttons going down on one frame both shift.
        if (this.IsButtonDown(inputToValue.actionId))
          this.gearbox.ShiftManualGear(inputToValue.value);
      }
    }

    private void SetAutomaticGear()
    {
      foreach (BaseInputModule.InputToValue inputToValue in this.automaticStick)
      {
        // Only the first held automatic stick entry is applied.
        if (this.IsButton(inputToValue.actionId))
        {
          this.gearbox.SetAutomaticMode(inputToValue.value);
          break;
        }
      }
      if (this.hasHandbrakeParking)
        this.SetHandBrakeParking();
      if (!this.hasAutoManualButton)
        return;
      this.SetAutoManual();
    }

    private void SetHandBrakeParking()
    {
      if (this.IsButton(this.HandbrakeStick.actionId))
      {
        // The integers sent here and on release equal the PARKING and NEUTRAL enum values.
        this.gearbox.SetHandBrakeParking(1);
        this._handbrakeParkingState = GearInput.HandbrakeParkingState.PARKING;
      }
      else
      {
        // The release is forwarded once, on the first frame after a parked state, then the state
        // becomes NEUTRAL. Starting from NONE, no release is sent before the stick has been
        // applied.
        if (this._handbrakeParkingState != GearInput.HandbrakeParkingState.PARKING)
          return;
        this.gearbox.SetHandBrakeParking(3);
        this._handbrakeParkingState = GearInput.HandbrakeParkingState.NEUTRAL;
      }
    }

    private void SetAutoManual()
    {
      if (this._handbrakeParkingState == GearInput.HandbrakeParkingState.PARKING)
        return;
      if (this.IsButtonDown(this.AutoManualButton.actionId))
        this.gearbox.SetAutoManualButton();
    }

    private void SetAutomaticModeShift()
    {
      if (!this.hasAutomaticGearShift)
        return;
      foreach (BaseInputModule.InputToValue inputToValue in this.automaticShiftUnit)
      {
        if (this.IsButtonDown(inputToValue.actionId))
        {
          this.gearbox.ShiftAutomaticMode(inputToValue.value);
          break;
        }
      }
    }

    private void SetSecuencialGearShift()
    {
      if (!this.hasSecuencialGearShiftAutomaticMode)
        return;
      foreach (BaseInputModule.InputToValue inputToValue in this.secuencialGearShiftAutomaticMode)
      {
        if (this.IsButtonDown(inputToValue.actionId))
        {
          this.gearbox.ShiftSecuencialGear(inputToValue.value);
          break;
        }
      }
    }

    private bool IsManual() => this.gearbox.IsManual();

    private void SubscribeToActions()
    {
      this.gearStickActionsId = new HashSet<int>();
      // The set drops ids shared by several stick positions, so each is subscribed once and one
      // press runs one sync.
      foreach (BaseInputModule.SeveralInputToValue severalInputToValue in this.gearStick)
      {
        foreach (int num in severalInputToValue.actionsId)
          this.gearStickActionsId.Add(num);
      }
      foreach (int gearStickActionsId in this.gearStickActionsId)
        this.inputService.SubscribeButtonPressed(new System.Action<InputEventData>(this.OnGearStickModified), gearStickActionsId);
    }

    public override void Dispose()
    {
      if (this.inputService == null)
        return;
      foreach (int gearStickActionsId in this.gearStickActionsId)
        this.inputService.UnsubscribeButtonPressed(new System.Action<InputEventData>(this.OnGearStickModified), gearStickActionsId);
      if (this.vehicleService == null)
        return;
      this.vehicleService.OnCompletedSpawn -= new System.Action(this.UpdateManualGearByGearStick);
      this.vehicleService.MainVehicle.BreakdownController.OnRepaired -= new System.Action<VehicleDynamics.Breakdown.Breakdown>(this.OnCluthRepair);
    }

    private void UpdateManualGearByGearStick()
    {
      // Same guards as Update plus a manual-mode check, because these callbacks can arrive in any
      // gearbox mode.
      if (!this.enabled || this.gearbox == null || !this.IsManual())
        return;
      this.SetManualGear();
    }

    private void OnGearStickModified(InputEventData obj) => this.UpdateManualGearByGearStick();

    private enum HandbrakeParkingState
    {
      NONE,
      PARKING,
      NEUTRAL = 3,
    }
  }
}
