namespace TellaDor.Serialization
{
    public class HistoryLog
    {
    }
}
