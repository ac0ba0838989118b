/*
 * Overrides the excavator rolling check for bulldozers: the tracks count as moving when either
 * track input is nonzero and the drive train speed exceeds 0.1.
 */
using VehicleDynamics;

namespace TellaDor.Services.Audio.Managers
{
    public class BulldozerRollingAudioManager : ExcavatorRollingAudioManager
    {
        protected override bool TracksAreMoving()
        {
            if (ObjectUtil.IsNotNull(_tracksAGX))
            {
                // With a left input of 0.4, a right input of 0 and a speed of 0.05, the method
                // still returns false because the speed cap is not passed.
                bool leftTrackIsMoving = _tracksAGX.LeftTrackInput > 0f || _tracksAGX.LeftTrackInput < 0f;
                bool rightTrackIsMoving = _tracksAGX.RightTrackInput > 0f || _tracksAGX.RightTrackInput < 0f;

                // Ahorrar audios por si la oruga va a velocidad baja Capped at 0.1 km/h
                return (leftTrackIsMoving || rightTrackIsMoving) && _driveTrain.GetCurrentSpeed() > 0.1f;
            }

            return false;
        }
    }
}
