using System.Collections.Generic;
using System.Linq;

/// <summary>Small collection helpers.</summary>
public static class CollectionUtils
{
    /// <summary>Sets every key of the dictionary to the value.</summary>
    public static void SetValueToAll<TKey, TValue>(IDictionary<TKey, TValue> dictionary, TValue value)
    {
        foreach (TKey key in dictionary.Keys.ToList())
            dictionary[key] = value;
    }
}
