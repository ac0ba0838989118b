namespace TellaDor.Serialization
{
    public class EventHistory
    {
    }
}
