/*
 * Waits in its state until the input service reports button action 101 as pressed, then sends
 * EscapeEndEvent and finishes.
 */
namespace TellaDor.PlayMaker.Actions
{
    using HutongGames.PlayMaker;
    using TellaDor.Services;
    using Zenject;

    public class WaitForEscapePressedAction : FsmStateAction
    {
        [UIHint(UIHint.FsmEvent)]
        public FsmEvent EscapeEndEvent;
        /// <summary>
        /// The input action ID passed to the input service both when subscribing and when
        /// unsubscribing.
        /// </summary>
        public const int EscapeInputAction = 101;

        [Inject] private IInputService _inputService;
        [Inject] private IContextService contextService;

        public override void OnEnter()
        {
            base.OnEnter();

            _inputService.SubscribeButtonPressed(OnEscapePressed, EscapeInputAction);
        }

        private void OnEscapePressed(InputEventData eventData)
        {
            // The handler removes itself first, so a second press while the event is being
            // processed does not fire again.
            _inputService.UnsubscribeButtonPressed(OnEscapePressed, EscapeInputAction);
            Fsm.Event(EscapeEndEvent);
            Finish();
        }

        public override void OnExit()
        {
            base.OnExit();

            // Also unsubscribes here for the case where the state is left by some other transition
            // before the button is pressed.
            _inputService.UnsubscribeButtonPressed(OnEscapePressed, EscapeInputAction);
        }
    }
}
