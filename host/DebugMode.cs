using TellaDor.Configuration;
using TellaDor.SimulatorModes;

namespace Host
{
    public static class DebugMode
    {
        public static bool IsDebug(string configurationFile)
        {
            var modes = new ConfiguredSimulatorModes(new ConfigurationFromFile(configurationFile));
            return !modes.IsSimulationMode() && !modes.IsReplayMode() && !modes.IsTrainingManagerMode();
        }
    }
}
