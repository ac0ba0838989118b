using UnityEngine;

namespace TellaDor.Services.Replay
{
    /// <summary>Helpers of the animators that the replay records and plays.</summary>
    public static class AnimatorUtils
    {
        /// <summary>The animator plays what it is told without warning of parameters or states that its controller lacks.</summary>
        public static void InitAnimatorWithoutWarnings(Animator animator)
        {
            if (animator != null)
            {
                animator.logWarnings = false;
            }
        }
    }
}
