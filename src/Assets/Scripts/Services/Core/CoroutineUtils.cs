/*
 * Yield values for MovementEffects Timing coroutines. WaitForTheNextFrame returns 0, the value
 * that resumes a coroutine on the next frame.
 */
using MovementEffects;

namespace TellaDor.Services
{
    public static class CoroutineUtils
    {
        public static float WaitForSeconds(float seconds)
        {
            return Timing.WaitForSeconds(seconds);
        }

        public static float WaitForTheNextFrame()
        {
            return 0f;
        }
    }
}
