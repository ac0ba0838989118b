/*
 * Holds one exercise goal for XML: name, required and achieved values and repetition count, all as
 * strings, plus a GOAL_TIMES list of timed entries; ToString flattens the goal, joining the
 * entries with commas.
 */
namespace TellaDor.Serialization
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Serialization;

    public class Goal
    {
        [XmlElement("NAME")]
        public string Name { get; set; }

        [XmlElement("REQUIRED")]
        public string Required { get; set; }

        [XmlElement("ACHIEVED")]
        public string Achieved { get; set; }

        [XmlElement("GOAL_REPETITIONS")]
        public string GoalRepetitions { get; set; }

        [XmlArray("GOAL_TIMES")]
        [XmlArrayItem("GOAL_TIME")]
        public List<RepetitionsTimes> GoalTimes;

        public Goal()
        {
            // Starting with an empty list lets ToString's join run even when no times were added
            // or read.
            GoalTimes = new List<RepetitionsTimes>();
        }

        public override string ToString()
        {
            return "[Goal: Name=" + Name +
                ", Required=" + Required +
                ", Achieved=" + Achieved +
                ", GoalRepetitions=" + GoalRepetitions +
                ", GoalTimes=" + string.Join(",", GoalTimes.ToArray().Select(x => x.ToString())) +
                "]";
        }
    }
}
