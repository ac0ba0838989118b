/*
 * Fires startExerciseEvent once the orchestrator has loaded. If it is already ready when the state
 * is entered, the event goes out at once; otherwise the action waits for the OnLoadComplete
 * callback.
 */
namespace TellaDor.PlayMaker.Actions
{
    using HutongGames.PlayMaker;
    using Zenject;

    public class StartExerciseAction : FsmStateAction
    {
        [Tooltip("The event to send when a exercise was started")]
        public FsmEvent startExerciseEvent;

        [Inject] private IOrchestrator _orchestrator;
        /// <summary>
        /// Records whether OnLoadComplete was added, so OnExit only removes a handler this action
        /// really added.
        /// </summary>
        private bool _subscribed;

        public override void OnEnter()
        {
            base.OnEnter();
            
            if (_orchestrator.OrchestratorReady)
            {
                StartExercise();
            }
            else
            {
                // The flag is set before subscribing, so OnExit can always match and remove this
                // subscription.
                _subscribed = true;
                _orchestrator.OnLoadComplete += OnLoadComplete;
            }
        }

        void OnLoadComplete()
        {
            StartExercise();
        }

        private void StartExercise()
        {
            Fsm.Event(startExerciseEvent);
            Finish();
        }

        public override void OnExit()
        {
            base.OnExit();
            
            if (ObjectUtil.IsNotNull(_orchestrator) && _subscribed)
            {
                _orchestrator.OnLoadComplete -= OnLoadComplete;
            }
            // Cleared every time, so a later entry into the state starts without a stale
            // subscription flag.
            _subscribed = false;
        }
    }
}
