using TellaDor.Configuration;
using TellaDor.SimulatorModes;

namespace Host
{
    /// <summary>
    /// The Debug mode's run: a configuration file whose mode has no plugin list of its own (a test scene's) makes the
    /// scene orchestrator run OrchestratorPluginsConfigurations.DebugConfiguration; the boot scene starts in that mode
    /// on the exercise of data/Exercise.xml, as the replay's run starts in its own.
    /// </summary>
    public static class DebugMode
    {
        /// <summary>True when the configuration file's mode runs the Debug list.</summary>
        public static bool IsDebug(string configurationFile)
        {
            var modes = new ConfiguredSimulatorModes(new ConfigurationFromFile(configurationFile));
            return !modes.IsSimulationMode() && !modes.IsReplayMode() && !modes.IsTrainingManagerMode();
        }
    }
}
