/// <summary>
/// Formats seconds as mm:ss, floored, negatives as "00:00"; 125.9 gives "02:05".
/// </summary>
public static class TimeUtils
{
    public static string GetTimeAsMMSString(float seconds)
    {
        int total = UnityEngine.Mathf.Max(0, UnityEngine.Mathf.FloorToInt(seconds));
        return (total / 60).ToString("00") + ":" + (total % 60).ToString("00");
    }
}
