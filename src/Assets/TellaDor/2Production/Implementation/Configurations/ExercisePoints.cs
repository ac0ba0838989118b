/*
 * Carries an exercise's security and efficiency points as raw XML-bound strings, with ToString
 * giving a one-line summary.
 */
using System.Xml.Serialization;

namespace TellaDor
{
	public class ExercisePoints {

		[XmlElement("SECURITY_POINTS")]
		public string SecurityPoints { get; set; }

		[XmlElement("EFFICIENCY_POINTS")]
		public string EfficiencyPoints { get; set; }

		override
		public string ToString()
		{
			return string.Format("[ExercisePoints: SecurityPoints={0}, EfficiencyPoints={1}]",
				SecurityPoints,
				EfficiencyPoints
				);
		}
	}
}
