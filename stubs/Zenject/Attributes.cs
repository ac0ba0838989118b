// Stand-in for Zenject: the [Inject] and [InjectOptional] attributes and the container's exception.
using System;

namespace Zenject
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Constructor)]
    public abstract class InjectAttributeBase : Attribute
    {
        public object Id { get; set; }
        public bool Optional { get; set; }
    }

    /// <summary>Marks a field, property, method, parameter or constructor to be filled by the container.</summary>
    public class InjectAttribute : InjectAttributeBase { }

    /// <summary>Like [Inject], but a missing binding leaves the member as it was (or null) instead of failing.</summary>
    public class InjectOptionalAttribute : InjectAttributeBase
    {
        public InjectOptionalAttribute() { Optional = true; }
    }

    public class ZenjectException : Exception
    {
        public ZenjectException(string message) : base(message) { }
        public ZenjectException(string message, Exception inner) : base(message, inner) { }
    }
}
