using System.Collections.Generic;

namespace TellaDor
{
    /// <summary>Removes from a list the entries that are null or destroyed (Unity's null).</summary>
    public static class ListExtensions
    {
        public static void RemoveAllNulls<T>(this List<T> list)
        {
            list.RemoveAll(item => item == null || (item is UnityEngine.Object unityObject && unityObject == null));
        }
    }
}
