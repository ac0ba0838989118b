/*
 * Starts the session timer on entering the state and finishes at once, but finalizes the session
 * only in OnExit, when the FSM leaves the state.
 */
namespace TellaDor.PlayMaker.Actions
{
    using HutongGames.PlayMaker;
    using Zenject;

    public class SessionTimeAction : FsmStateAction
    {
        [Inject] private SessionTimeManager _sessionTimeManager;

        public override void OnEnter()
        {
            base.OnEnter();
            
            _sessionTimeManager.InitializeSession();
            Finish();
        }

        public override void OnExit()
        {
            base.OnExit();
            _sessionTimeManager.FinalizeSession();
        }
    }
}
