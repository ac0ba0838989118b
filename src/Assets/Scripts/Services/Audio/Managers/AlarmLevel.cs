/*
 * Alarm levels, with NONE first, so an unset AlarmLevel is NONE.
 */
namespace TellaDor.Services.Audio.Managers
{
    public enum AlarmLevel
    {
        NONE,
        ALARM_OFF,
        ALARM_85,
        ALARM_100
    }
}
