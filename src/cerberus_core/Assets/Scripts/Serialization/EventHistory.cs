namespace TellaDor.Serialization
{
    // An event of the exercise (a breakdown of the machine): its code and time
    public class EventHistory
    {
        public string Code;
        public float Time;
    }
}
