namespace TellaDor.TrainingManager
{
    /// <summary>One time that a goal was reached: when, in the exercise's time, and of what kind.</summary>
    public class Repetitions
    {
        public float Time { get; set; }

        public string Type { get; set; }
    }
}
