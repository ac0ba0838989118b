namespace TellaDor
{
    /// <summary>One value that an exercise parameter can take, with what the simulator attaches to it.</summary>
    public class ExerciseParamValue
    {
        public ExerciseParamValue()
        {
        }

        public ExerciseParamValue(string id, string title, string description, string value, string showValueAs, string icon, string atlas, string additionalInfo)
        {
            ID = id;
            Title = title;
            Description = description;
            Value = value;
            ShowValueAs = showValueAs;
            Icon = icon;
            Atlas = atlas;
            AdditionalInfo = additionalInfo;
        }

        public string ID { get; set; }
        public string Value { get; set; }

        /// <summary>For a SCENARIO: the environment it runs (EnvironmentInstaller.Settings.EnvironmentType, as a number); null for the usual one.</summary>
        public string DebugEnvironment { get; set; }

        /// <summary>For a SCENARIO: "1" when it has traffic.</summary>
        public string HasTraffic { get; set; } = "0";

        /// <summary>For a SCENARIO: "1" when it has dumpers that the trainee loads.</summary>
        public string HasLoadableDumpers { get; set; } = "0";

        /// <summary>The localization keys of the value's name and of how the menus show it, and its icon in the common atlas.</summary>
        public string Title { get; set; }
        public string ShowValueAs { get; set; }
        public string Icon { get; set; }

        /// <summary>The localization key of the value's description, the atlas of its icon, its small icon and its head's background, and what more the menus show of it.</summary>
        public string Description { get; set; }
        public string Atlas { get; set; }
        public string MiniIcon { get; set; }
        public string HeadBackground { get; set; }
        public string AdditionalInfo { get; set; }

        /// <summary>For a WEATHER_TYPE: "1" when the machines may put on their chains in it.</summary>
        public string AllowsChains { get; set; } = "0";

        /// <summary>For a WEATHER_TYPE: "1" when it has an intensity.</summary>
        public string HasIntensity { get; set; } = "0";

        /// <summary>For a SPAWN_POINT: the SCENARIO whose spawn point it is.</summary>
        public string Reference { get; set; }

        public ExerciseParamValue CopyExerciseParamValue(ExerciseParamValue other)
        {
            return new ExerciseParamValue { ID = other.ID, Value = other.Value, DebugEnvironment = other.DebugEnvironment, HasTraffic = other.HasTraffic, HasLoadableDumpers = other.HasLoadableDumpers, Reference = other.Reference, Title = other.Title, ShowValueAs = other.ShowValueAs, Icon = other.Icon, HasIntensity = other.HasIntensity, Description = other.Description, Atlas = other.Atlas, MiniIcon = other.MiniIcon, HeadBackground = other.HeadBackground, AdditionalInfo = other.AdditionalInfo, AllowsChains = other.AllowsChains };
        }
    }
}
