/*
 * Starts the exercise timer when its state is entered and finalizes it when the state exits;
 * Finish is never called, so the timer covers the whole time the state is active.
 */
namespace TellaDor.PlayMaker.Actions
{
    using HutongGames.PlayMaker;
    using Zenject;

    public class ExerciseTimeAction : FsmStateAction
    {
        [Inject] private ExerciseTimeManager _exerciseTimeManager;

        public override void OnEnter()
        {
            base.OnEnter();
            _exerciseTimeManager.InitializeExercise();
        }

        public override void OnExit()
        {
            base.OnExit();
            _exerciseTimeManager.FinalizeExercise();
        }
    }
}
