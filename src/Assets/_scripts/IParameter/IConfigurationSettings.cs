/*
 * Registry of settings keyed by type, written with SetSetting and read as a dictionary.
 */
using System;
using System.Collections.Generic;

namespace TellaDor.Configuration
{
    public interface IConfigurationSettings
    {
        IReadOnlyDictionary<Type, object> Settings { get; }

        void SetSetting<T>(T setting);
    }
}
