namespace TellaDor.HUD
{
    /// <summary>The position of a machine's key as its panels read it (telemetry Key1On).</summary>
    public enum Key
    {
        OFF = 0,
        ON = 1,
    }
}
