/*
 * Button click that first saves the assigned parameters component's values, if one is set, and
 * then runs the base click handling.
 */
namespace TellaDor.HUD
{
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
