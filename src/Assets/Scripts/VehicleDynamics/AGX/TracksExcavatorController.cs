/*
 * Excavator controller whose DriveTest turns the _steer and _drive inputs into per-track
 * directions for an ExcavatorDriveTrainWheels.
 */
using UnityEngine;
using Math = System.Math;

namespace VehicleDynamics.AGX
{
  public class TracksExcavatorController : ExcavatorController
  {
    [SerializeField] private ExcavatorDriveTrainWheels excavatorDriveTrain;

    private void DriveTest()
    {
        var steer = _steer;
        var drive = _drive;

      // Throttle is 1 when either input is nonzero and 0 otherwise; only the signs of the inputs
      // reach the drivetrain.
      var inputActivity = Mathf.Abs(steer) + Mathf.Abs(drive) > 0.0f ? 1 : 0;
        excavatorDriveTrain.SetThrottle(inputActivity);

        var dir = new Vector2(0f, 0f);

      if (Mathf.Abs(drive) > 0)
        {
          dir[0] = Mathf.Sign(drive);
          dir[1] = Mathf.Sign(drive);
      }

      var percentFactor = 1.0f;

      if (AGXUnity.Utils.Math.EqualsZero(steer))
        percentFactor = 0.2f;

      //Turning left --> -1     
      if (Mathf.Abs(steer) > 0)
        {
          // Steer overrides drive: drive 1 with steer 0.5 gives (-1, 1) instead of (1, 1).
          dir[0] = -Mathf.Sign(steer) * percentFactor;
          dir[1] = Mathf.Sign(steer) * percentFactor;
      }

      excavatorDriveTrain.SetGearDirectionTracks(dir[0], dir[1]);
    }
  }
}
