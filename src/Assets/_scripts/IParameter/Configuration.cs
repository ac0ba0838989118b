/*
 * Typed getters for values that must exist. Each casts this object to IConfiguration and throws
 * KeyNotFoundException when TryGetValue fails. A subclass that does not implement IConfiguration
 * makes the cast throw.
 */
using System.Collections.Generic;

namespace TellaDor.Configuration
{
    public abstract class Configuration
    {
        public float GetFloatValue(string key)
        {
            return GetValue<float>(key);
        }

        public int GetIntValue(string key)
        {
            return GetValue<int>(key);
        }

        private T GetValue<T>(string key)
        {
            T value;
            if (!((IConfiguration)this).TryGetValue(key, out value))
            {
                throw new KeyNotFoundException("The configuration has no " + typeof(T).Name + " value for " + key);
            }

            return value;
        }
    }
}
