/*
 * Sets every existing key to one value, enumerating a copied key list so the dictionary is not
 * changed mid-enumeration.
 */
using System.Collections.Generic;
using System.Linq;

public static class CollectionUtils
{
    public static void SetValueToAll<TKey, TValue>(IDictionary<TKey, TValue> dictionary, TValue value)
    {
        foreach (TKey key in dictionary.Keys.ToList())
            dictionary[key] = value;
    }
}
