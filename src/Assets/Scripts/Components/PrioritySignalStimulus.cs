namespace Perception.Stimulus
{
    /// <summary>What a vehicle perceives of a priority signal (a stop, a traffic light) at an intersection.</summary>
    public class PrioritySignalStimulus
    {
        /// <summary>Where the vehicle is about the intersection that the signal rules.</summary>
        public enum IntersectionStatus
        {
            None,
            Approaching,
            Inside
        }
    }
}
