using System.Collections.Generic;

namespace TellaDor.Services.Orchestrator.Plugins
{
    /// <summary>Loads the configuration of the exercise to run: the exercise parameters and the exercise configuration.</summary>
    public interface IExerciseConfigurationPlugin : IOrchestratorPlugin
    {
        Dictionary<string, string> ExerciseParams { get; }
        IExerciseConfiguration ExerciseConfiguration { get; }
    }
}
