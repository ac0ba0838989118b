// Stand-in for Rewired (input devices): the attributes that mark action id fields and the generated action constants.
using System;

namespace Rewired
{
    /// <summary>Marks an int field as holding an action id of the given constants class (an inspector drop-down in Unity).</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class ActionIdPropertyAttribute : UnityEngine.PropertyAttribute
    {
        public Type Type { get; }
        public ActionIdPropertyAttribute(Type type) { Type = type; }
    }
}

namespace Rewired.Dev
{
    /// <summary>Marks a generated action id constant; the stand-in reads these to know the actions and their names.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ActionIdFieldInfo : Attribute
    {
        public string categoryName;
        public string friendlyName;
    }
}
