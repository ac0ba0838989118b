/*
 * What other plugins read from the exercise configuration plugin: its parameters and its
 * configuration.
 */
using System.Collections.Generic;

namespace TellaDor.Services.Orchestrator.Plugins
{
    public interface IExerciseConfigurationPlugin : IOrchestratorPlugin
    {
        Dictionary<string, string> ExerciseParams { get; }
        IExerciseConfiguration ExerciseConfiguration { get; }
    }
}
