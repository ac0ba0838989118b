using System.Collections.Generic;

namespace TellaDor
{
    /// <summary>Adds to and removes from a dictionary only when the key is absent or present.</summary>
    public static class DictionaryExtensions
    {
        /// <summary>Adds the entry if the key is not there yet; true if it was added.</summary>
        public static bool AddWithCheck<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            if (dictionary.ContainsKey(key))
            {
                return false;
            }

            dictionary.Add(key, value);
            return true;
        }

        /// <summary>Removes the entry if the key is there; true if it was removed.</summary>
        public static bool RemoveWithCheck<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            return dictionary.ContainsKey(key) && dictionary.Remove(key);
        }
    }
}
