using System.Collections.Generic;

namespace TellaDor.TrainingManager
{
    /// <summary>
    /// How far the trainee got with a goal of the exercise: the times that it has to be reached, the times that it was,
    /// and when each of them happened.
    /// </summary>
    public class Objective
    {
        /// <summary>The localization key of the goal's name.</summary>
        public string Name { get; set; }

        /// <summary>The times that the goal has to be reached.</summary>
        public int GoalValue { get; set; }

        /// <summary>The times that the goal was reached.</summary>
        public int CurrentValue { get; set; }

        public List<Repetitions> GoalTimes { get; } = new List<Repetitions>();

        public bool Accomplished()
        {
            return CurrentValue >= GoalValue;
        }
    }
}
