namespace TellaDor.Configuration
{
    /// <summary>A service that writes settings in the configuration.</summary>
    public interface IConfigurationSettingsWritter
    {
        void Write(IConfigurationSettings configurationSettings);
    }
}
