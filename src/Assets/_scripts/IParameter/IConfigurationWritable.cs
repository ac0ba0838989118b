namespace TellaDor.Configuration
{
    /// <summary>The configuration as the services write their settings in it: then IConfiguration.GetSetting hands them back.</summary>
    public interface IConfigurationWritable
    {
        void Write(IConfigurationSettingsWritter writter, IConfigurationSettings configurationSettings);
    }
}
