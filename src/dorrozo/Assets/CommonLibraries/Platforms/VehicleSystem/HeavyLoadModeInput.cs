/*
 * Each frame, sets heavy load mode active while its button is held and inactive otherwise.
 */
using System;
using Rewired;
using TellaDor.Services;

namespace VehicleDynamics.Input
{
  [System.Serializable]
  public class HeavyLoadModeInput : VehicleComponentInput<IHeavyLoadMode>
  {
    [ActionIdProperty(typeof (RewiredActions))]
    public int HeavyLoadModeID = 505;

    public override void Update() => this.component.SetActive(this.inputService.GetButton(this.HeavyLoadModeID));
  }
}
