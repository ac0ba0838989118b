// Stand-in for Odin Inspector (Sirenix): its inspector attributes are markers; nothing draws an inspector here.
using System;

namespace Sirenix.OdinInspector
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class ReadOnlyAttribute : Attribute { }
}
