/*
 * Adds a list extension that removes, in place, every element ObjectUtil.IsNull reports.
 */
using System.Collections.Generic;

namespace TellaDor
{
    public static class ListExtensions
    {
        public static void RemoveAllNulls<T>(this List<T> list)
        {
            list.RemoveAll(item => ObjectUtil.IsNull(item));
        }
    }
}
