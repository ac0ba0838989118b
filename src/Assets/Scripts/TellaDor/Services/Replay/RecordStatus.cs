namespace TellaDor.Services.Replay
{
    /// <summary>Whether a recorder has written its default data and records frames.</summary>
    public enum RecordStatus
    {
        NotReady,
        Ready
    }
}
