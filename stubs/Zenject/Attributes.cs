// Stand-in for Zenject: the [Inject] and [InjectOptional] attributes and the container's exception.
using System;

namespace Zenject
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Constructor)]
    public abstract class InjectAttributeBase : Attribute
    {
        public object Id { get; set; }
        /// <summary>
        /// Zenject's attribute also offers Source, choosing which containers to search; this stub
        /// lacks it.
        /// </summary>
        public bool Optional { get; set; }
    }

    public class InjectAttribute : InjectAttributeBase { }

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
