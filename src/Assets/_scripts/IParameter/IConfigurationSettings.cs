using System;
using System.Collections.Generic;

namespace TellaDor.Configuration
{
    /// <summary>Settings gathered by a service to be written in the configuration, each under the type it was set as.</summary>
    public interface IConfigurationSettings
    {
        IReadOnlyDictionary<Type, object> Settings { get; }

        /// <summary>Sets the setting under its type T; a setting set before under T is replaced.</summary>
        void SetSetting<T>(T setting);
    }
}
