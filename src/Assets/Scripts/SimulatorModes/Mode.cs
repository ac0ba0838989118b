namespace TellaDor.SimulatorModes
{
    /// <summary>What this installation of the simulator runs as.</summary>
    public enum Mode
    {
        /// <summary>The trainee drives the machine.</summary>
        Simulation,
        /// <summary>Another name of Simulation.</summary>
        Simulator = Simulation,
        /// <summary>The instructor's post, which follows the simulator over the network.</summary>
        Instructor,
        /// <summary>An exercise recorded before is played back.</summary>
        Replay,
        /// <summary>The training manager, where exercises are authored.</summary>
        TrainingManager,
        /// <summary>A test scene.</summary>
        TestScene,
        /// <summary>The simulator driven with a force-feedback wheel.</summary>
        FORCE_FEEDBACK
    }
}
