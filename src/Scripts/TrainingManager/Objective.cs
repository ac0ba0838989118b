/*
 * Progress on one goal: a counted value against a target, plus timed repetitions; with a target of
 * 0 it counts as accomplished at once.
 */
using System.Collections.Generic;

namespace TellaDor.TrainingManager
{
    public class Objective
    {
        public string Name { get; set; }

        public int GoalValue { get; set; }

        public int CurrentValue { get; set; }

        public List<Repetitions> GoalTimes { get; } = new List<Repetitions>();

        public bool Accomplished()
        {
            return CurrentValue >= GoalValue;
        }
    }
}
