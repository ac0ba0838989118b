/*
 * Animator parameter hashes computed once, so callers need not hash the pedestrian parameter names
 * on each use.
 */
using UnityEngine;

namespace TellaDor.Services.Replay
{
    public static class ReplayPedestrianUtils
    {
        public static readonly int SpeedId = Animator.StringToHash("Speed");
        public static readonly int AngularSpeedId = Animator.StringToHash("AngularSpeed");
        public static readonly int DirectionId = Animator.StringToHash("Direction");
    }
}
