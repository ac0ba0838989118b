/*
 * Keeps its state active until the session timer raises OnSessionTimeCompleted, then sends
 * TimeUpEvent and finishes. The handler is attached on entry and detached on exit.
 */
namespace TellaDor.PlayMaker.Actions
{
    using HutongGames.PlayMaker;
    using Zenject;

    public class WaitForSessionTimeAction : FsmStateAction
    {
        [UIHint(UIHint.FsmEvent)] public FsmEvent TimeUpEvent;
        [Inject] private SessionTimeManager _sessionTimeManager;

        public override void OnEnter()
        {
            base.OnEnter();
            _sessionTimeManager.OnSessionTimeCompleted += OnTimeUp;
        }

        public override void OnExit()
        {
            base.OnExit();
            _sessionTimeManager.OnSessionTimeCompleted -= OnTimeUp;
        }

        private void OnTimeUp()
        {
            Fsm.Event(TimeUpEvent);
            Finish();
        }
    }
}
