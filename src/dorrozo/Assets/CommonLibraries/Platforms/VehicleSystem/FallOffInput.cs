/*
 * On each press of the fall-off button, makes the rider fall off if not already fallen, otherwise
 * makes them get up.
 */
using Rewired;
using System;
using UnityEngine;

namespace VehicleDynamics.Input
{
  [System.Serializable]
  public class FallOffInput : BaseInputModule
  {
    [ActionIdProperty(typeof (RewiredActions))]
    public int fallOffId = 242;
    private IFallOff fallOffController;

    public override void Init(IVehicle v, TellaDor.Services.IInputService inputService)
    {
      base.Init(v, inputService);
      this.fallOffController = v.GetInteriorComponent<IFallOff>();
    }

    public override void Update()
    {
      if (!this.inputService.GetButtonDown(this.fallOffId))
        return;
      // The current IsFallOff state picks the action, so one button alternates between the two.
      if (!this.fallOffController.IsFallOff)
        this.fallOffController.FallOff();
      else
        this.fallOffController.GetUp();
    }
  }
}
