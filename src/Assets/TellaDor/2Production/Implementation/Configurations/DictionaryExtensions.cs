/*
 * Add and remove helpers for dictionaries that return false instead of throwing when the key is
 * already present or missing. Each checks ContainsKey first, then acts.
 */
using System.Collections.Generic;

namespace TellaDor
{
    public static class DictionaryExtensions
    {
        public static bool AddWithCheck<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            if (dictionary.ContainsKey(key))
            {
                return false;
            }

            dictionary.Add(key, value);
            return true;
        }

        public static bool RemoveWithCheck<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            // Returns false for a missing key, and otherwise whatever Remove reports.
            return dictionary.ContainsKey(key) && dictionary.Remove(key);
        }
    }
}
