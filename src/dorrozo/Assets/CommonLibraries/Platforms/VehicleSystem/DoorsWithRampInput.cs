/*
 * Adds a ramp to the door handling. The main door still toggles on press, while the secondary-door
 * button also drives a ramp resolved from the vehicle interior, timed by this class's own 2-second
 * press timer.
 */
using System;
using UnityEngine;

namespace VehicleDynamics.Input
{
  [System.Serializable]
  public class DoorsWithRampInput : DoorsInput
  {
    private IRampControl ramp;
    /// <summary>
    /// This is separate from the base class's private timer of the same name, so only this class's
    /// logic reads and feeds it.
    /// </summary>
    private SignalTime buttonTimeHandler;
    private const float LONG_PRESSED_TIME = 2f;

    public override void Init(IVehicle v, TellaDor.Services.IInputService inputService)
    {
      base.Init(v, inputService);
      this.ramp = v.GetInteriorComponent<IRampControl>();
      this.buttonTimeHandler = new SignalTime(2f);
    }

    protected override void WithMainDoor()
    {
      this.HandleMainDoor();
      this.HandleSecondaryDoorWithRamp();
    }

    private void HandleMainDoor()
    {
      if (!this.inputService.GetButtonDown(this.openMainDoor))
        return;
      this.doors.ToogleMainDoor();
    }

    private void HandleSecondaryDoorWithRamp()
    {
      this.buttonTimeHandler.SetSignalTime(this.inputService.GetButtonTimePressed(this.openOthersDoors));
      // Doors open: a short pulse retracts the ramp and toggles the doors, and a long hold extends
      // the ramp. Doors shut: releasing the button toggles the doors, and a long hold toggles them
      // and extends the ramp.
      if (this.doors.IsSecondaryDoorsOpen())
      {
        if (this.buttonTimeHandler.IsShortTimePulse)
        {
          this.ramp.Retract();
          this.doors.ToogleSecondaryDoors();
        }
        if (!this.buttonTimeHandler.IsLongTime)
          return;
        this.ramp.Extend();
      }
      else
      {
        if (this.doors.IsSecondaryDoorsOpen())
          return;
        if (this.inputService.GetButtonUp(this.openOthersDoors))
          this.doors.ToogleSecondaryDoors();
        if (!this.buttonTimeHandler.IsLongTime)
          return;
        this.doors.ToogleSecondaryDoors();
        this.ramp.Extend();
      }
    }
  }
}
