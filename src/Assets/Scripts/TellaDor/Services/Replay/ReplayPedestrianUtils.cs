using UnityEngine;

namespace TellaDor.Services.Replay
{
    /// <summary>The parameters of a pedestrian's animator that its replay plays back.</summary>
    public static class ReplayPedestrianUtils
    {
        public static readonly int SpeedId = Animator.StringToHash("Speed");
        public static readonly int AngularSpeedId = Animator.StringToHash("AngularSpeed");
        public static readonly int DirectionId = Animator.StringToHash("Direction");
    }
}
