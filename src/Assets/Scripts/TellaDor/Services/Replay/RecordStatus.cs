/*
 * Record skips every frame unless the status is Ready, which is the recorder's default.
 */
namespace TellaDor.Services.Replay
{
    public enum RecordStatus
    {
        NotReady,
        Ready
    }
}
