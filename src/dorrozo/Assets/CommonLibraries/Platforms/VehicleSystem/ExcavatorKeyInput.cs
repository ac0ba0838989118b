/*
 * Adds the hydraulic lock to the machinery key check: ignition counts as blocked while the engine
 * is not running and the hydraulics are unlocked.
 */
using Rewired;
using UnityEngine;

namespace VehicleDynamics.Input
{
  [System.Serializable]
  public class ExcavatorKeyInput : MachineryKeyInput
  {
    protected IHydraulicLock hydraulicLockController;

    public override void Init(IVehicle v, TellaDor.Services.IInputService inputService)
    {
      base.Init(v, inputService);
      this.hydraulicLockController = v.GetInteriorComponent<IHydraulicLock>();
    }

    protected override bool CheckIsIgnitionBlocked()
    {
      bool hydraulicsUnlocked = !this.hydraulicLockController.IsLocked;
      // The non-short-circuit & evaluates both sides on every call.
      return !this.engine.IsWorking() & hydraulicsUnlocked;
    }
  }
}
