namespace TellaDor.Services.Replay
{
    /// <summary>A component that records one kind of data of its game object, frame by frame.</summary>
    public interface IReplayRecorder
    {
        RecorderID ID { get; }
    }
}
