/*
 * Once Zenject injects its dependencies, the component creates the simulator FSM object, and in
 * simulation mode the login FSM object, through FsmFactory. It then sends InitialFsmEventName to
 * every PlayMakerFSM on the simulator object. It does this at once if the orchestrator's services
 * are already initialized. Otherwise it subscribes to the orchestrator's events and starts its
 * initialization after a short delay, sending the start event when completion fires.
 */
using UnityEngine;
using Zenject;
using TellaDor.Services;
using HutongGames.PlayMaker;
using TellaDor.SimulatorModes;

namespace TellaDor
{
    // Load FSMs for the Simulator based on the current product
    public class FsmConfigurator : MonoBehaviour
    {
        public string InitialFsmEventName = "StartSimulator";

        private GlobalOrchestratorFromList _globalOrchestrator;
        private FsmFactory _fsmFactory;
        private ISimulatorModes _simModes;

        private bool _LoadFailed = false;

        [Inject]
        private void Resolve(
            GlobalOrchestratorFromList orchestrator,
            FsmFactory fsmFactory,
            ISimulatorModes simModes
        )
        {
            _globalOrchestrator = orchestrator;
            _fsmFactory = fsmFactory;
            _simModes = simModes;

            // Creation must come first, because both start paths read the simulator object back
            // with GetSimulatorFsm.
            CreateFSMs();

            if (_globalOrchestrator.AreServiceInitialized)
            {
                StartFSMSimulator(_fsmFactory.GetSimulatorFsm());
            }
            else
            {
                // Handlers are attached before Initialize is started, so a completion raised
                // during initialization is not missed.
                _globalOrchestrator.OnInitializationComplete += HandleOnInitializationComplete;
                _globalOrchestrator.OnLoadFailed += HandleOnLoadFailed;
                StartCoroutine(GlobalOrchestratorInitialize());
            }
        }

        private System.Collections.IEnumerator GlobalOrchestratorInitialize()
        {
            // WaitForSeconds uses scaled time, so this waits 0.1 s of game time before
            // initializing.
            yield return new WaitForSeconds(0.1f);
            _globalOrchestrator.Initialize();
        }

        void HandleOnInitializationComplete()
        {
            // Unsubscribing means a second completion event does not send the start event again.
            _globalOrchestrator.OnInitializationComplete -= HandleOnInitializationComplete;
            StartFSMSimulator(_fsmFactory.GetSimulatorFsm());
        }

        void HandleOnLoadFailed(int errorGroup, int errorCode, string reason)
        {
            // On failure only the reason is logged; the simulator FSMs are never sent the start
            // event.
            Debug.LogError(reason);
        }

        private void CreateFSMs()
        {
            _fsmFactory.CreateAndInjectSimulatorFsm();

            // The login FSM is created only in simulation mode and is not sent the start event
            // here.
            if (_simModes.IsSimulationMode())
            {
                _fsmFactory.CreateAndInjectLoginFsm();
            }
        }

        private void StartFSMSimulator(GameObject fsmSimulator)
        {
            // Only components on the root object are found, not those on its children.
            PlayMakerFSM[] fsms = fsmSimulator.GetComponents<PlayMakerFSM>();

            foreach (PlayMakerFSM fsm in fsms)
            {
                fsm.SendEvent(InitialFsmEventName);
            }
        }
    }

    
}
