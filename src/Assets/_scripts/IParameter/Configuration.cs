using System.Collections.Generic;

namespace TellaDor.Configuration
{
    /// <summary>
    /// The configuration as a class: its values read as numbers by the services that hold it as such. A key that is
    /// missing, or whose value is not such a number, throws.
    /// </summary>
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
