/*
 * Waits for whichever comes first of four things: button action 101, the exercise timer
 * completing, the training manager ending the exercise, or a SimClosingNetSessionSignal. Both
 * time-based endings send TimeEndEvent, and the button and the closing signal send EscapeEndEvent.
 * Every subscription made in OnEnter is removed in OnExit, however the state ends.
 */
using System;
using HutongGames.PlayMaker;
using TellaDor.Services;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    public class WaitForFSMToEndAction : FsmStateAction
    {
        [UIHint(UIHint.FsmEvent)]
        public FsmEvent TimeEndEvent;
        [UIHint(UIHint.FsmEvent)]
        public FsmEvent EscapeEndEvent;
        public const int EscapeInputAction = 101;

        [Inject] private IInputService _inputService;
        [Inject] private ITrainingManagerSceneService _tmService;
        [Inject] private ExerciseTimeManager _exerciseTimeManager;
        [Inject] private readonly SignalBus _signalBus;

        public override void OnEnter()
        {
            base.OnEnter();

            _inputService.SubscribeButtonPressed(OnEscapePressed, EscapeInputAction);
            // The timer and the training manager share OnTimeUp, so either of them finishing the
            // exercise leads to the same TimeEndEvent.
            _exerciseTimeManager.OnExerciseCompleted += OnTimeUp;
            _tmService.OnExerciseEnded += OnTimeUp;
            _signalBus.Subscribe<SimClosingNetSessionSignal>(OnSimClosing);
        }

        public override void OnExit()
        {
            base.OnExit();

            _inputService.UnsubscribeButtonPressed(OnEscapePressed, EscapeInputAction);
            _signalBus.Unsubscribe<SimClosingNetSessionSignal>(OnSimClosing);
            _exerciseTimeManager.OnExerciseCompleted -= OnTimeUp;
            _tmService.OnExerciseEnded -= OnTimeUp;
        }

        private void OnTimeUp()
        {
            Fsm.Event(TimeEndEvent);
            Finish();
        }

        private void OnEscapePressed(InputEventData eventData)
        {
            // Unsubscribes at once so repeated presses cannot send EscapeEndEvent twice; OnExit
            // then unsubscribes again without harm.
            _inputService.UnsubscribeButtonPressed(OnEscapePressed, EscapeInputAction);
            Fsm.Event(EscapeEndEvent);
            Finish();
        }

        /// <summary>
        /// A closing net session is handled like an escape and sends EscapeEndEvent, not
        /// TimeEndEvent.
        /// </summary>
        private void OnSimClosing()
        {
            Fsm.Event(EscapeEndEvent);
            Finish();
        }
    }
}
