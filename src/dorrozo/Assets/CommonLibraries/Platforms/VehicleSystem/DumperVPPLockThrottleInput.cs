/*
 * Each frame after the ready check, locks the dumper throttle while the lock button is held and
 * unlocks it otherwise.
 */
using Rewired;

namespace VehicleDynamics.Input
{
  [System.Serializable]
  public class DumperVPPLockThrottleInput : VehicleComponentInput<IDumperVPPLockThrottle>
  {
    [ActionIdProperty(typeof (RewiredActions))]
    public int lockedThrottleId = 585;

    public override void Update()
    {
      if (!this.IsReady())
        return;
      this.component.LockThrottle(this.inputService.GetButton(this.lockedThrottleId));
    }
  }
}
