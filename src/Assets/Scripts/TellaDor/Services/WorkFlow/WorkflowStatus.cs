/*
 * The four stages that WorkflowService switches between, each with its own event.
 */
namespace TellaDor.Services.WorkFlow
{
    public enum WorkflowStatus
    {
        Login,
        LoadSimulation,
        Simulation,
        ExitSimulation
    }
}
