/*
 * A time with a type label, collected in an Objective's GoalTimes list.
 */
namespace TellaDor.TrainingManager
{
    public class Repetitions
    {
        public float Time { get; set; }

        public string Type { get; set; }
    }
}
