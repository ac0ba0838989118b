/*
 * Error codes the replay service reports, one for the service and one for the recording file.
 */
namespace TellaDor.Services.Replay
{
    public static class ReplayCodes
    {
        public const int SERVICE = 47;
        public const int FILE = 48;
    }
}
