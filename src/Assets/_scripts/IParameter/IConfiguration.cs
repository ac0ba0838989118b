namespace TellaDor.Configuration
{
    /// <summary>
    /// The configuration of the simulator: the values of its keys (Configuration_* for the installation, Product_* for the
    /// product), and the settings that the services write in it (IConfigurationWritable).
    /// </summary>
    public interface IConfiguration
    {
        /// <summary>The key's value converted to T; false, with value left default, when the key is missing or its value is not a T.</summary>
        bool TryGetValue<T>(string key, out T value);

        /// <summary>The key's value as it is written; null, with an error in the log, when the key is missing.</summary>
        string GetValue(string key);

        /// <summary>The parameters of the exercise's results, which describe the infractions by their code.</summary>
        ResultDB ResultsParametersDB { get; }

        /// <summary>The setting of type T written by a service; default (null), with a warning in the log, when none was written.</summary>
        T GetSetting<T>();

        /// <summary>The exercise parameters and the values that each can take (SimParameters.xml).</summary>
        ParamDB OriginalSimParametersDB { get; }

        /// <summary>The parameters that the configuration screen shows (ConfigurationParameters.xml).</summary>
        ConfigurationParamDB ConfigurationParametersDB { get; }

        /// <summary>Sets the configuration's keys to the parameters' values (the configuration screen's changes).</summary>
        void LoadConfigurationParams(System.Collections.Generic.Dictionary<string, Param> parameters);
    }
}
