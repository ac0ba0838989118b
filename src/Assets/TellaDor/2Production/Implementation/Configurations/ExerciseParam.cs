namespace TellaDor
{
    /// <summary>An exercise parameter (SCENARIO, DAYTIME...) and the values it can take.</summary>
    public class ExerciseParam
    {
        public string key;
        public ExerciseParamValue[] Values = new ExerciseParamValue[0];

        /// <summary>The value chosen, when one is.</summary>
        public string value;

        /// <summary>The localization key of the parameter's name.</summary>
        public string Title;

        /// <summary>The menus' category of the parameter (PracticeCategory, AmbientPresetCategory, UserCategory: the scenery's; others: the machine's).</summary>
        public string Category;

        /// <summary>The value of the parameter that is that value; null when it can take none such.</summary>
        public ExerciseParamValue GetValue(string value)
        {
            return System.Array.Find(Values, v => v.Value == value);
        }
    }
}
