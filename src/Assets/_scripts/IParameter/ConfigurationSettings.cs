using System;
using System.Collections.Generic;

namespace TellaDor.Configuration
{
    /// <summary>The settings that a service gathers before it writes them in the configuration.</summary>
    public class ConfigurationSettings : IConfigurationSettings
    {
        private readonly Dictionary<Type, object> settings = new Dictionary<Type, object>();

        public IReadOnlyDictionary<Type, object> Settings
        {
            get { return settings; }
        }

        /// <summary>Sets the setting under its type T; a setting set before under T is replaced.</summary>
        public void SetSetting<T>(T setting)
        {
            settings[typeof(T)] = setting;
        }
    }
}
