namespace TellaDor.Configuration
{
    /// <summary>
    /// A parameter that the configuration screen shows: the values it can take, the configuration key that it sets
    /// (Argument) and whether a choice of it changes the configuration (ButtonAction "1").
    /// </summary>
    public class ConfigurationParam : ExerciseParam
    {
        public string Argument;

        public string ButtonAction = "0";
    }
}
