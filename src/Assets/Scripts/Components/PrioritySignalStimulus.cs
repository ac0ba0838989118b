/*
 * Only declares three intersection states: none, approaching and inside.
 */
namespace Perception.Stimulus
{
    public class PrioritySignalStimulus
    {
        public enum IntersectionStatus
        {
            None,
            Approaching,
            Inside
        }
    }
}
