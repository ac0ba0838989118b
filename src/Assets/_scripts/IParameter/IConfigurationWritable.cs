/*
 * Writes the given configuration settings through the given writer.
 */
namespace TellaDor.Configuration
{
    public interface IConfigurationWritable
    {
        void Write(IConfigurationSettingsWritter writter, IConfigurationSettings configurationSettings);
    }
}
