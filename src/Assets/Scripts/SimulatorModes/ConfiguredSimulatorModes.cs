/*
 * Holds the simulator mode, read once from the configuration under Configuration_SimulatorMode,
 * and answers which mode is on. Mode and InstallationMode get the same value, and this class never
 * changes them afterwards. Each query compares Mode alone, so the Simulator alias answers to
 * IsSimulationMode.
 */
using TellaDor.Configuration;
using UnityEngine;

namespace TellaDor.SimulatorModes
{
    public class ConfiguredSimulatorModes : ISimulatorModes
    {
        public const string ModeKey = "Configuration_SimulatorMode";

        public ConfiguredSimulatorModes(IConfiguration configuration)
        {
            Mode mode;
            // On a missing key the error is logged, and construction goes on with whatever
            // TryGetValue left in mode.
            if (!configuration.TryGetValue(ModeKey, out mode))
            {
                Debug.LogError("[SimulatorModes] The configuration has no simulator mode (" + ModeKey + "); the mode is " + mode);
            }

            Mode = mode;
            InstallationMode = mode;
        }

        public Mode Mode { get; private set; }
        public Mode InstallationMode { get; private set; }

        public bool IsSimulationMode()
        {
            return Mode == Mode.Simulation;
        }

        public bool IsInstructorMode()
        {
            return Mode == Mode.Instructor;
        }

        public bool IsReplayMode()
        {
            return Mode == Mode.Replay;
        }

        public bool IsTrainingManagerMode()
        {
            return Mode == Mode.TrainingManager;
        }

        public bool IsTestSceneMode()
        {
            return Mode == Mode.TestScene;
        }
    }
}
