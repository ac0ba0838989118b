/*
 * Simulator modes; Simulator is an alias with the value of Simulation.
 */
namespace TellaDor.SimulatorModes
{
    public enum Mode
    {
        Simulation,
        Simulator = Simulation,
        Instructor,
        Replay,
        TrainingManager,
        TestScene,
        FORCE_FEEDBACK
    }
}
