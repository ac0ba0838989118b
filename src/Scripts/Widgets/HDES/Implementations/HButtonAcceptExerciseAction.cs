namespace TellaDor.HUD
{
    /// <summary>
    /// The accept button of a menu of exercise parameters: the parameters chosen become the session's exercise, then its
    /// event goes to the FSMs.
    /// </summary>
    public class HButtonAcceptExerciseAction : HFsmEventButton
    {
        public AbstractParametersHComponent ExerciseParametersComponent { get; set; }

        public override void ProcessOnClick()
        {
            if (ExerciseParametersComponent != null)
            {
                ExerciseParametersComponent.SaveParameters();
            }

            base.ProcessOnClick();
        }
    }
}
