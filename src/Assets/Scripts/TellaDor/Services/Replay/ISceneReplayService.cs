namespace TellaDor.Services
{
    /// <summary>Plays a recorded session back: the index of the frame that it plays and of the recording's last frame.</summary>
    public interface ISceneReplayService
    {
        int CurrentReplayIndex { get; }
        int LastReplayIndex { get; }
    }
}
