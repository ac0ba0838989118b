/*
 * Recorders expose a RecorderID, which ToFile writes ahead of their data.
 */
namespace TellaDor.Services.Replay
{
    public interface IReplayRecorder
    {
        RecorderID ID { get; }
    }
}
