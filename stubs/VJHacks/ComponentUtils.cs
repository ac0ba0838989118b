// Stands in for VJ Hacks' Unity helpers: the component search that the project calls.
using UnityEngine;

namespace VJHacks
{
    public static class ComponentUtils
    {
        /// <summary>The components of this type on the object and under it, the inactive ones too when asked.</summary>
        public static T[] GetComponents<T>(Component root, bool includeInactive) =>
            root != null ? root.GetComponentsInChildren<T>(includeInactive) : new T[0];
    }
}
