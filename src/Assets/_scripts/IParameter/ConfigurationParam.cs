/*
 * Configuration parameter: an exercise parameter plus an argument and a button action.
 */
namespace TellaDor.Configuration
{
    public class ConfigurationParam : ExerciseParam
    {
        public string Argument;

        public string ButtonAction = "0";
    }
}
