using MovementEffects;

namespace TellaDor.Services
{
    /// <summary>What a coroutine run by the ICoroutineService yields to wait.</summary>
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
