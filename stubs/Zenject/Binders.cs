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

        /// <summary>One instance per container for this concrete type and source, shared by every binding that asks for it.</summary>
        public ScopeConditionBinder AsSingle() { binding.Scope = BindScope.Single; return this; }
        /// <summary>One instance for this binding statement.</summary>
        public ScopeConditionBinder AsCached() { binding.Scope = BindScope.Cached; return this; }
        /// <summary>A new instance at each injection.</summary>
        public ScopeConditionBinder AsTransient() { binding.Scope = BindScope.Transient; return this; }

        /// <summary>The binding is only seen when injecting into an object of (or derived from) one of these types.</summary>
        public ScopeConditionBinder WhenInjectedInto<T>() => WhenInjectedInto(typeof(T));
        public ScopeConditionBinder WhenInjectedInto(params Type[] targets)
        {
            binding.InjectedInto = (binding.InjectedInto ?? new Type[0]).Concat(targets).ToArray();
            return this;
        }

        /// <summary>New game objects of this binding go under a root object of this name.</summary>
        public ScopeConditionBinder UnderTransformGroup(string group) { binding.Group = group; return this; }

        /// <summary>The object is made when the context starts rather than when first needed.</summary>
        public void NonLazy() { binding.NonLazy = true; }
    }

    public class FromBinder : ScopeConditionBinder
    {
        internal FromBinder(Binding binding) : base(binding) { }

        public new FromBinder WithId(object id) { binding.Id = id; return this; }

        public ScopeConditionBinder FromNew() { binding.Kind = BindKind.New; return this; }
        /// <summary>Looks the concrete type up again in the container.</summary>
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

        /// <summary>The object is what the method gives, called when first resolved (lazily).</summary>
        public ScopeConditionBinder FromMethod(Func<InjectContext, TContract> method)
        {
            binding.Kind = BindKind.Method;
            binding.Method = context => method(context);
            return this;
        }
    }

    /// <summary>What a FromMethod binding's method is told: the container resolving it.</summary>
    public class InjectContext
    {
        public DiContainer Container { get; internal set; }
    }

    public class FactoryToChoiceBinder<TFactoryContract> : ScopeConditionBinder
    {
        internal FactoryToChoiceBinder(Binding binding) : base(binding) { }

        /// <summary>The factory interface is answered by an instance of this class, made and injected by the container.</summary>
        public ScopeConditionBinder FromFactory<TFactory>() where TFactory : TFactoryContract
        {
            binding.Concrete = typeof(TFactory);
            return this;
        }
    }
}
