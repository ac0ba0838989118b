// Stand-in for Rewired (input devices): the attributes that mark action id fields and the generated action constants.
using System;

namespace Rewired
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class ActionIdPropertyAttribute : UnityEngine.PropertyAttribute
    {
        public Type Type { get; }
        public ActionIdPropertyAttribute(Type type) { Type = type; }
    }
}

namespace Rewired.Dev
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ActionIdFieldInfo : Attribute
    {
        public string categoryName;
        public string friendlyName;
    }
}
