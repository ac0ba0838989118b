/*
 * Turns off an animator's warning logs, doing nothing when the animator is null.
 */
using UnityEngine;

namespace TellaDor.Services.Replay
{
    public static class AnimatorUtils
    {
        public static void InitAnimatorWithoutWarnings(Animator animator)
        {
            if (animator != null)
            {
                animator.logWarnings = false;
            }
        }
    }
}
