/*
 * Holds one setting object per type, keyed by the generic argument T and not by the runtime type.
 * Setting the same T again replaces the earlier object.
 */
using System;
using System.Collections.Generic;

namespace TellaDor.Configuration
{
    public class ConfigurationSettings : IConfigurationSettings
    {
        private readonly Dictionary<Type, object> settings = new Dictionary<Type, object>();

        public IReadOnlyDictionary<Type, object> Settings
        {
            get { return settings; }
        }

        public void SetSetting<T>(T setting)
        {
            settings[typeof(T)] = setting;
        }
    }
}
