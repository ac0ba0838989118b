using TellaDor.Configuration;
using UnityEngine;
using Zenject;

namespace TellaDor.HUD
{
    /// <summary>
    /// The selection button of a configuration parameter: it starts at the configuration's value of the parameter's key
    /// and the trainer's clicks choose another among those the parameter offers.
    /// </summary>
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
