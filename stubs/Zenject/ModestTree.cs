// Stand-in for Zenject's ModestTree utilities: the collection helpers that src calls.
using System.Collections.Generic;
using System.Linq;

namespace ModestTree
{
    public static class LinqExtensions
    {
        public static bool IsEmpty<T>(this IEnumerable<T> enumerable) => !enumerable.Any();
    }
}

namespace ModestTree
{
    public static class Assert
    {
        public static void IsNotNull(object val)
        {
            if (val == null)
                throw new Zenject.ZenjectException("Assert Hit! Found null pointer when value was expected");
        }
    }
}
