/*
 * Selection button for a configuration parameter. ApplyData takes a ConfigurationParam, reads its
 * current value from the injected configuration by Argument and preselects the matching value,
 * falling back to the first. A click only logs the parameter key and new value.
 */
using TellaDor.Configuration;
using UnityEngine;
using Zenject;

namespace TellaDor.HUD
{
    public class HWID_ConfigurationParameterHSelectionButton : HSelectionButton
    {
        [Inject]
        IConfiguration configuration;

        public ConfigurationParam CurrentParameter { get; private set; }

        public ExerciseParamValue CurrentParameterValue
        {
            get { return SelectedValue; }
        }

        public override void ApplyData(object data)
        {
            CurrentParameter = (ConfigurationParam)data;
            string current;
            configuration.TryGetValue(CurrentParameter.Argument, out current);
            SetValues(CurrentParameter.Title, CurrentParameter.Values, current);
        }

        /// <summary>
        /// Reapplying reloads the stored configuration value, so any selection made by clicking is
        /// replaced.
        /// </summary>
        public override void RefreshData(object data)
        {
            ApplyData(data);
        }

        protected override void OnValueChosen()
        {
            Debug.Log("HUD: " + CurrentParameter.key + " " + SelectedValue.Value);
        }
    }
}
