/*
 * Describes one selectable value of an exercise parameter: its ids, display text, icon data and
 * several flags. The flags are stored as strings. In both constructors, the property initializers
 * set HasTraffic, HasLoadableDumpers, AllowsChains and HasIntensity to "0"; any other property not
 * passed in stays null.
 */
namespace TellaDor
{
    public class ExerciseParamValue
    {
        public ExerciseParamValue()
        {
        }

        /// <summary>
        /// DebugEnvironment, MiniIcon, HeadBackground and Reference are not parameters here, so
        /// they stay null.
        /// </summary>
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

        public string DebugEnvironment { get; set; }

        /// <summary>
        /// A flag compared as text, so a caller must test for the exact string used, "0" when not
        /// set.
        /// </summary>
        public string HasTraffic { get; set; } = "0";

        public string HasLoadableDumpers { get; set; } = "0";

        public string Title { get; set; }
        public string ShowValueAs { get; set; }
        public string Icon { get; set; }

        public string Description { get; set; }
        public string Atlas { get; set; }
        public string MiniIcon { get; set; }
        public string HeadBackground { get; set; }
        public string AdditionalInfo { get; set; }

        public string AllowsChains { get; set; } = "0";

        public string HasIntensity { get; set; } = "0";

        public string Reference { get; set; }

        /// <summary>
        /// Builds the copy entirely from other, never from this instance, and copies all sixteen
        /// properties. A null argument throws a NullReferenceException. Strings are immutable, so
        /// sharing them makes the copy independent of later changes to other.
        /// </summary>
        public ExerciseParamValue CopyExerciseParamValue(ExerciseParamValue other)
        {
            return new ExerciseParamValue { ID = other.ID, Value = other.Value, DebugEnvironment = other.DebugEnvironment, HasTraffic = other.HasTraffic, HasLoadableDumpers = other.HasLoadableDumpers, Reference = other.Reference, Title = other.Title, ShowValueAs = other.ShowValueAs, Icon = other.Icon, HasIntensity = other.HasIntensity, Description = other.Description, Atlas = other.Atlas, MiniIcon = other.MiniIcon, HeadBackground = other.HeadBackground, AdditionalInfo = other.AdditionalInfo, AllowsChains = other.AllowsChains };
        }
    }
}
