/*
 * Turns door button input into door toggles on the vehicle's door collection, choosing the scheme
 * by mode. WithMainDoor toggles the main door and the other doors on their own button presses. The
 * other mode treats every door as secondary and drives all of them from one button whose press
 * duration is tracked.
 */
using Rewired;
using System;
using UnityEngine;

namespace VehicleDynamics.Input
{
  [System.Serializable]
  public class DoorsInput : BaseInputModule
  {
    [ActionIdProperty(typeof (RewiredActions))]
    public int openMainDoor = 122;
    [ActionIdProperty(typeof (RewiredActions))]
    public int openOthersDoors = 123;
    public DoorsInput.Mode mode;
    protected IDoorCollection doors;
    /// <summary>
    /// Fed the other-doors button's press time each frame, and built with a 2-second threshold.
    /// </summary>
    private SignalTime buttonTimeHandler;
    private const float LONG_PRESSED_TIME = 2f;

    public override void Init(IVehicle v, TellaDor.Services.IInputService inputService)
    {
      this.doors = v.GetInteriorComponent<IDoorCollection>();
      base.Init(v, inputService);
      this.buttonTimeHandler = new SignalTime(2f);
    }

    public override void Update()
    {
      if (!this.enabled)
        return;
      if (this.mode == DoorsInput.Mode.WithMainDoor)
        this.WithMainDoor();
      else
        this.AllSecondaries();
    }

    protected virtual void WithMainDoor()
    {
      if (this.inputService.GetButtonDown(this.openMainDoor))
        this.doors.ToogleMainDoor();
      if (!this.inputService.GetButtonDown(this.openOthersDoors))
        return;
      this.doors.ToogleSecondaryDoors();
    }

    private void AllSecondaries()
    {
      this.buttonTimeHandler.SetSignalTime(this.inputService.GetButtonTimePressed(this.openOthersDoors));
      // If any door is open, a short pulse toggles all of them; if none is open, either a short
      // pulse or a long hold toggles all.
      if (this.doors.IsAnyOpen())
      {
        if (!this.buttonTimeHandler.IsShortTimePulse)
          return;
        this.doors.ToogleAll();
      }
      else
      {
        if (this.doors.IsAnyOpen() || !this.buttonTimeHandler.IsShortTimePulse && !this.buttonTimeHandler.IsLongTime)
          return;
        this.doors.ToogleAll();
      }
    }

    public enum Mode
    {
      WithMainDoor,
      AllDoorsAreSecondaries,
    }
  }
}
