/*
 * Selection button for an exercise parameter. Loading a parameter keeps the previous choice by
 * value when possible and stores it right away in the parent component if that component
 * implements ICanStoreParameters. Each click logs, stores and publishes the chosen
 * ExerciseParamValue on eventHUB.
 */
using UnityEngine;

namespace TellaDor.HUD
{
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

        /// <summary>
        /// The old value is read before SetValues replaces the list, so a refresh keeps the choice
        /// when the new list has it. For example, old "B" with new list A, B keeps B, while a new
        /// list C, D selects C.
        /// </summary>
        public void SetExerciseParam(ExerciseParam param)
        {
            string chosen = SelectedValue != null ? SelectedValue.Value : null;
            CurrentParameter = param;
            SetValues(param.Title, param.Values, chosen);
            // Storing here lets the parent hold a value for every parameter even if the user never
            // clicks.
            if (SelectedValue != null)
            {
                SetParamValue(param.key, SelectedValue.Value);
            }
        }

        public void SetParamValue(string key, string value)
        {
            // The as cast yields null for a parent that is missing or does not store parameters,
            // and then nothing is stored.
            var parameters = ParentComponent as ICanStoreParameters;
            if (parameters != null)
            {
                parameters.StoreParameter(key, value);
            }
        }

        /// <summary>
        /// Publishes the current value again without changing the selection or storing it; nothing
        /// happens when there are no values.
        /// </summary>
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
            // Storing before publishing means handlers of the published value see the parent's
            // stored parameters already updated.
            SetParamValue(CurrentParameter.key, SelectedValue.Value);
            eventHUB.Publish(SelectedValue);
        }
    }
}
