namespace TellaDor.Services.WorkFlow
{
    /// <summary>The step of the session the simulator is in.</summary>
    public enum WorkflowStatus
    {
        Login,
        LoadSimulation,
        Simulation,
        ExitSimulation
    }
}
