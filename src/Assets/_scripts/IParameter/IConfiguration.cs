/*
 * Read access to configuration values and typed settings, and to the loaded parameter and results
 * databases. Also loads parameters from a dictionary keyed by name.
 */
namespace TellaDor.Configuration
{
    public interface IConfiguration
    {
        bool TryGetValue<T>(string key, out T value);

        string GetValue(string key);

        ResultDB ResultsParametersDB { get; }

        T GetSetting<T>();

        ParamDB OriginalSimParametersDB { get; }

        ConfigurationParamDB ConfigurationParametersDB { get; }

        void LoadConfigurationParams(System.Collections.Generic.Dictionary<string, Param> parameters);
    }
}
