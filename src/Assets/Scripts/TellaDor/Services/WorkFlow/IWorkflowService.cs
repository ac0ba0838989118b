using System;

namespace TellaDor.Services.WorkFlow
{
    /// <summary>Tells the step of the session the simulator is in, and when it goes to another one.</summary>
    public interface IWorkflowService
    {
        WorkflowStatus CurrentFlowStatus { get; }

        event Action OnLogin;
        event Action OnLoadSimulation;
        event Action OnSimulation;
        event Action OnExitSimulation;
    }
}
