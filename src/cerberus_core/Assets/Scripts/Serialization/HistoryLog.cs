namespace TellaDor.Serialization
{
    // An infraction of the exercise: its code, time, category and the points that it took off
    public class HistoryLog
    {
        public string Code;
        public float Time;
        public string Category;
        public int Points;
    }
}
