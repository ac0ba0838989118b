/*
 * Stores the current workflow stage and raises the matching event when ChangeFlowStatus moves to
 * it.
 */
using System;
using UnityEngine;

namespace TellaDor.Services.WorkFlow
{
    public class WorkflowService : IWorkflowService
    {
        public WorkflowStatus CurrentFlowStatus { get; private set; }

        public event Action OnLogin;
        public event Action OnLoadSimulation;
        public event Action OnSimulation;
        public event Action OnExitSimulation;

        public void ChangeFlowStatus(WorkflowStatus status)
        {
            // Set before the event so handlers read the new stage. There is no equality check, so
            // repeating a stage raises its event again; events with no subscribers are skipped.
            CurrentFlowStatus = status;
            Debug.Log("[WorkflowService] " + status);

            switch (status)
            {
                case WorkflowStatus.Login:
                    OnLogin?.Invoke();
                    break;
                case WorkflowStatus.LoadSimulation:
                    OnLoadSimulation?.Invoke();
                    break;
                case WorkflowStatus.Simulation:
                    OnSimulation?.Invoke();
                    break;
                case WorkflowStatus.ExitSimulation:
                    OnExitSimulation?.Invoke();
                    break;
            }
        }
    }
}
