/*
 * Camera options from an exercise: userBehavior is set when the parameters include a breathalyzer
 * or tiredness level key, and it stays false when there is no configuration or no parameters.
 */
using System.Linq;

namespace TellaDor.Services
{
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
