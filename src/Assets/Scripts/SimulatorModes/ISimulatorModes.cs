/*
 * Read-only view of the current simulator mode, with one query per mode.
 */
namespace TellaDor.SimulatorModes
{
    public interface ISimulatorModes
    {
        Mode Mode { get; }
        Mode InstallationMode { get; }

        bool IsSimulationMode();
        bool IsInstructorMode();
        bool IsReplayMode();
        bool IsTrainingManagerMode();
        bool IsTestSceneMode();
    }
}
