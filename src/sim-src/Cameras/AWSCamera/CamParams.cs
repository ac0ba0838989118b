using System.Linq;

namespace TellaDor.Services
{
    /// <summary>
    /// What the exercise asks of the logic cameras: userBehavior, whether the trainee's view shows the effects of a
    /// driver's state (the exercise sets a breathalyzer or tiredness level).
    /// </summary>
    public class CamParams
    {
        private const string BreathalyzerLevel = "BREATHALYZER_LEVEL";
        private const string TirednessLevel = "TIREDNESS_LEVEL";

        public bool userBehavior;

        public CamParams(IExerciseConfiguration exerciseConfiguration)
        {
            var parameters = exerciseConfiguration?.Parameters;
            userBehavior = parameters != null && parameters.Any(p => p.key == BreathalyzerLevel || p.key == TirednessLevel);
        }
    }
}
