// Stand-in for Zenject: the fluent binding syntax (To, From*, FromMethod, As*, WithId, WhenInjectedInto, NonLazy, UnderTransformGroup).
using System;
using System.Linq;
using Object = UnityEngine.Object;

namespace Zenject
{
    public class ScopeConditionBinder
    {
        internal readonly Binding binding;
        internal ScopeConditionBinder(Binding binding) { this.binding = binding; }

        public ScopeConditionBinder WithId(object id) { binding.Id = id; return this; }

        public ScopeConditionBinder AsSingle() { binding.Scope = BindScope.Single; return this; }
        public ScopeConditionBinder AsCached() { binding.Scope = BindScope.Cached; return this; }

        public ScopeConditionBinder WhenInjectedInto<T>() => WhenInjectedInto(typeof(T));
        /// <summary>
        /// Each call adds its types to those already set, whereas Zenject's WhenInjectedInto
        /// replaces the condition set before.
        /// </summary>
        public ScopeConditionBinder WhenInjectedInto(params Type[] targets)
        {
            binding.InjectedInto = (binding.InjectedInto ?? new Type[0]).Concat(targets).ToArray();
            return this;
        }

        public ScopeConditionBinder UnderTransformGroup(string group) { binding.Group = group; return this; }

        public void NonLazy() { binding.NonLazy = true; }
    }

    public class FromBinder : ScopeConditionBinder
    {
        internal FromBinder(Binding binding) : base(binding) { }

        public new FromBinder WithId(object id) { binding.Id = id; return this; }

        public ScopeConditionBinder FromNew() { binding.Kind = BindKind.New; return this; }
        public ScopeConditionBinder FromResolve() { binding.Kind = BindKind.Resolve; return this; }

        public ScopeConditionBinder FromComponentInNewPrefab(Object prefab)
        {
            binding.Kind = BindKind.Prefab;
            binding.Prefab = prefab;
            return this;
        }

        public ScopeConditionBinder FromComponentInNewPrefabResource(string resourcePath)
        {
            binding.Kind = BindKind.PrefabResource;
            binding.ResourcePath = resourcePath;
            return this;
        }
    }

    public class ConcreteIdBinder<TContract> : FromBinder
    {
        internal ConcreteIdBinder(Binding binding) : base(binding) { }

        public new ConcreteIdBinder<TContract> WithId(object id) { binding.Id = id; return this; }

        public FromBinder To<TConcrete>() where TConcrete : TContract
        {
            foreach (var contract in binding.Contracts)
                if (!contract.IsAssignableFrom(typeof(TConcrete))) throw new ZenjectException($"'{typeof(TConcrete)}' does not derive from '{contract}'");
            binding.Concrete = typeof(TConcrete);
            return this;
        }

        public ScopeConditionBinder FromMethod(Func<InjectContext, TContract> method)
        {
            binding.Kind = BindKind.Method;
            binding.Method = context => method(context);
            return this;
        }
    }

    public class InjectContext
    {
        public DiContainer Container { get; internal set; }
    }

    public class FactoryToChoiceBinder<TFactoryContract> : ScopeConditionBinder
    {
        internal FactoryToChoiceBinder(Binding binding) : base(binding) { }

        public ScopeConditionBinder FromFactory<TFactory>() where TFactory : TFactoryContract
        {
            binding.Concrete = typeof(TFactory);
            return this;
        }
    }
}
