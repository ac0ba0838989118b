namespace TellaDor.Configuration
{
    // The configuration's parameters that the configuration screens show and change.
    public class ConfigurationParamDB
    {
    }
}
