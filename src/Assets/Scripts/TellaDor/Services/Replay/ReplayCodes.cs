namespace TellaDor.Services.Replay
{
    /// <summary>The group codes with which the replay's services report that they failed.</summary>
    public static class ReplayCodes
    {
        public const int SERVICE = 47;
        public const int FILE = 48;
    }
}
