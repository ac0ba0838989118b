namespace TellaDor.Services.Replay
{
    /// <summary>The session that a recording holds, as its header tells it: the trainee's machine (its menu key).</summary>
    public class ReplaySessionInfo
    {
        public string Vehicle { get; set; }
    }
}
