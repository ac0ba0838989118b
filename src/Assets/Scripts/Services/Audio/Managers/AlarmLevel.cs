namespace TellaDor.Services.Audio.Managers
{
    /// <summary>The crane's overload alarm: none yet, off, at 85 % of the rated load, or at 100 %.</summary>
    public enum AlarmLevel
    {
        NONE,
        ALARM_OFF,
        ALARM_85,
        ALARM_100
    }
}
