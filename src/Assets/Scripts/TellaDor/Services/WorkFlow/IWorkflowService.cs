/*
 * Read-only view of the workflow stage, with one event for each stage entered.
 */
using System;

namespace TellaDor.Services.WorkFlow
{
    public interface IWorkflowService
    {
        WorkflowStatus CurrentFlowStatus { get; }

        event Action OnLogin;
        event Action OnLoadSimulation;
        event Action OnSimulation;
        event Action OnExitSimulation;
    }
}
