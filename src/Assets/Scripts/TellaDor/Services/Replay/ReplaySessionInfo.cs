/*
 * Settable replay-session data that holds a single Vehicle string.
 */
namespace TellaDor.Services.Replay
{
    public class ReplaySessionInfo
    {
        public string Vehicle { get; set; }
    }
}
