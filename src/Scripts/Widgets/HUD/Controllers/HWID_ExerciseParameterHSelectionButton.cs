using UnityEngine;

namespace TellaDor.HUD
{
    /// <summary>
    /// The selection button of an exercise parameter in the free-practice menu: it keeps the value chosen among those the
    /// parameter offers in its menu's parameters, and tells the menu (through the event hub) when the trainee chooses another.
    /// </summary>
    public class HWID_ExerciseParameterHSelectionButton : HSelectionButton
    {
        public ExerciseParam CurrentParameter { get; private set; }

        public override void ApplyData(object data)
        {
            SetExerciseParam((ExerciseParam)data);
        }

        public override void RefreshData(object data)
        {
            ApplyData(data);
        }

        /// <summary>The parameter with the values it offers now; the value chosen stays if it is still offered.</summary>
        public void SetExerciseParam(ExerciseParam param)
        {
            string chosen = SelectedValue != null ? SelectedValue.Value : null;
            CurrentParameter = param;
            SetValues(param.Title, param.Values, chosen);
            if (SelectedValue != null)
            {
                SetParamValue(param.key, SelectedValue.Value);
            }
        }

        /// <summary>The parameter's value in the menu's parameters (that of a parameter the menu hides).</summary>
        public void SetParamValue(string key, string value)
        {
            var parameters = ParentComponent as ICanStoreParameters;
            if (parameters != null)
            {
                parameters.StoreParameter(key, value);
            }
        }

        /// <summary>Tells the menu the value chosen of the parameter, as a choice of the trainee would.</summary>
        public void ForceParamPublication(ExerciseParam param)
        {
            if (SelectedValue != null)
            {
                eventHUB.Publish(SelectedValue);
            }
        }

        protected override void OnValueChosen()
        {
            Debug.Log("HUD: " + CurrentParameter.key + " " + SelectedValue.Value);
            SetParamValue(CurrentParameter.key, SelectedValue.Value);
            eventHUB.Publish(SelectedValue);
        }
    }
}
