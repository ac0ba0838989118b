// Stands in for VJ Hacks' Unity helpers: the component search that the project calls.
using UnityEngine;

namespace VJHacks
{
    public static class ComponentUtils
    {
        public static T[] GetComponents<T>(Component root, bool includeInactive) =>
            root != null ? root.GetComponentsInChildren<T>(includeInactive) : new T[0];
    }
}
