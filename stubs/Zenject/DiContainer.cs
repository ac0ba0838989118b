// Stand-in for Zenject: DiContainer, a working dependency-injection container (bindings, resolution, injection, instantiation).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
    public class DiContainer
    {
        [ThreadStatic] static int depth;
        readonly DiContainer parent;
        readonly Dictionary<Type, List<Binding>> bindings = new Dictionary<Type, List<Binding>>();
        readonly List<Binding> allBindings = new List<Binding>();
        readonly Dictionary<(Type, object), object> singletons = new Dictionary<(Type, object), object>();
        readonly Dictionary<string, Transform> groups = new Dictionary<string, Transform>();

        public DiContainer() { }
        public DiContainer(DiContainer parentContainer) { parent = parentContainer; }

        internal Transform DefaultParent { get; set; }

        // ---- bindings ----

        internal Binding AddBinding(IEnumerable<Type> contracts, Type concrete = null)
        {
            var b = new Binding(contracts) { Concrete = concrete };
            foreach (var t in b.Contracts)
            {
                if (!bindings.TryGetValue(t, out var list)) bindings[t] = list = new List<Binding>();
                list.Add(b);
            }
            allBindings.Add(b);
            return b;
        }

        public ConcreteIdBinder<TContract> Bind<TContract>() => new ConcreteIdBinder<TContract>(AddBinding(new[] { typeof(TContract) }));
        public ConcreteIdBinder<object> Bind<T1, T2, T3, T4>() => new ConcreteIdBinder<object>(AddBinding(new[] { typeof(T1), typeof(T2), typeof(T3), typeof(T4) }));
        public FromBinder BindInterfacesTo<T>() => new FromBinder(AddBinding(typeof(T).GetInterfaces(), typeof(T)));
        public FromBinder BindInterfacesAndSelfTo<T>() => new FromBinder(AddBinding(typeof(T).GetInterfaces().Append(typeof(T)), typeof(T)));

        public ScopeConditionBinder BindInstance<TContract>(TContract instance)
        {
            var b = AddBinding(new[] { typeof(TContract) });
            b.Kind = BindKind.Instance;
            b.Instance = instance;
            return new ScopeConditionBinder(b);
        }

        public FromBinder BindFactory<TContract, TFactory>() where TFactory : PlaceholderFactory<TContract> => FactoryBinding(typeof(TFactory), typeof(TContract));
        public FromBinder BindFactory<P1, TContract, TFactory>() where TFactory : PlaceholderFactory<P1, TContract> => FactoryBinding(typeof(TFactory), typeof(TContract));
        public FromBinder BindFactory<P1, P2, P3, TContract, TFactory>() where TFactory : PlaceholderFactory<P1, P2, P3, TContract> => FactoryBinding(typeof(TFactory), typeof(TContract));

        FromBinder FactoryBinding(Type factory, Type product, Type contract = null)
        {
            var b = AddBinding(new[] { contract ?? factory }, factory);
            b.Product = product;
            b.Scope = BindScope.Cached;
            return new FromBinder(b);
        }

        public FromBinder BindIFactory<TContract>() => FactoryBinding(typeof(PlaceholderFactory<TContract>), typeof(TContract), typeof(IFactory<TContract>));

        public FactoryToChoiceBinder<IFactory<P1, P2, TContract>> BindIFactory<P1, P2, TContract>()
        {
            var b = AddBinding(new[] { typeof(IFactory<P1, P2, TContract>) });
            b.Scope = BindScope.Cached;
            return new FactoryToChoiceBinder<IFactory<P1, P2, TContract>>(b);
        }

        // ---- resolution ----

        public T Resolve<T>() => (T)ResolveRequired(typeof(T), null, null);
        public T ResolveId<T>(object id) => (T)ResolveRequired(typeof(T), id, null);
        public T TryResolve<T>() where T : class => TryResolve(typeof(T), null, null, out var v) ? (T)v : null;
        public List<T> ResolveAll<T>() => ResolveAllCore(typeof(T), null, null).Cast<T>().ToList();

        object ResolveRequired(Type type, object id, Type into)
        {
            if (TryResolve(type, id, into, out var value)) return value;
            throw Missing(type, id, into, null);
        }

        // The closest container that has a matching binding answers; List<T> and T[] gather every binding of T.
        internal bool TryResolve(Type type, object id, Type into, out object value)
        {
            if (type == typeof(DiContainer) && id == null) { value = this; return true; }
            // Zenject tracks the chain of types being resolved to detect a cycle; this stub only
            // counts nesting depth per thread, so any resolution nested more than 150 deep is
            // reported as circular, even without a cycle.
            if (++depth > 150) throw new ZenjectException($"Circular dependency while resolving '{type}'");
            try
            {
                for (var c = this; c != null; c = c.parent)
                {
                    var found = c.Find(type, id, into);
                    if (found.Count > 1) throw new ZenjectException($"Found {found.Count} bindings for '{type}'{IdText(id)}{IntoText(into)} where one was expected");
                    if (found.Count == 1) { value = c.Produce(found[0], type, into); return true; }
                }
                var element = type.IsArray ? type.GetElementType()
                    : type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(List<>) || type.GetGenericTypeDefinition() == typeof(IEnumerable<>)) ? type.GetGenericArguments()[0] : null;
                if (element != null)
                {
                    var all = ResolveAllCore(element, id, into);
                    IList collection = type.IsArray ? Array.CreateInstance(element, all.Count) : (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                    for (int i = 0; i < all.Count; i++) { if (type.IsArray) collection[i] = all[i]; else collection.Add(all[i]); }
                    value = collection;
                    return true;
                }
                value = null;
                return false;
            }
            finally { depth--; }
        }

        List<object> ResolveAllCore(Type type, object id, Type into)
        {
            var result = new List<object>();
            for (var c = this; c != null; c = c.parent)
                foreach (var b in c.Find(type, id, into)) result.Add(c.Produce(b, type, into));
            return result;
        }

        List<Binding> Find(Type type, object id, Type into) =>
            bindings.TryGetValue(type, out var list) ? list.Where(b => b.Matches(id, into)).ToList() : new List<Binding>();

        // Used by the contexts: this container's own unconditional bindings only.
        internal List<T> ResolveLocal<T>() =>
            Find(typeof(T), null, null).Where(b => b.InjectedInto == null).Select(b => (T)Produce(b, typeof(T), null)).ToList();

        internal void ResolveNonLazy()
        {
            foreach (var b in allBindings.Where(b => b.NonLazy).ToList())
                if (b.Contracts.Count > 0) Produce(b, b.Contracts[0], null);
        }

        static string IdText(object id) => id != null ? $" with id '{id}'" : "";
        static string IntoText(Type into) => into != null ? $" for '{into}'" : "";
        static ZenjectException Missing(Type type, object id, Type into, string member) =>
            new ZenjectException($"Unable to resolve '{type}'{IdText(id)}{(member != null ? $" (member '{member}')" : "")}{IntoText(into)}");

        // ---- making objects ----

        object Produce(Binding b, Type contract, Type into)
        {
            var concrete = b.Concrete ?? contract;
            if (b.Product == null && b.Kind == BindKind.Instance) return b.Instance;
            if (b.Product == null && b.Kind == BindKind.Resolve) return ResolveRequired(concrete, null, into);
            switch (b.Scope)
            {
                case BindScope.Cached:
                    if (b.Cache.TryGetValue(concrete, out var cached)) return cached;
                    return Create(b, concrete, o => b.Cache[concrete] = o);
                case BindScope.Single:
                    var key = (concrete, b.Product != null ? b : (object)b.Prefab ?? b.ResourcePath);
                    if (singletons.TryGetValue(key, out var single)) return single;
                    return Create(b, concrete, o => singletons[key] = o);
                default:
                    return Create(b, concrete, null);
            }
        }

        // The object is registered before its members are injected, so members may refer back to it.
        object Create(Binding b, Type concrete, Action<object> register)
        {
            if (b.Product == null) return Make(b, concrete, null, register);
            return New(concrete, null, null, f =>
            {
                register?.Invoke(f);
                ((PlaceholderFactoryBase)f).creator = args => Make(b, b.Product, args, null);
            });
        }

        internal object Make(Binding b, Type type, List<ExtraArg> args, Action<object> created)
        {
            switch (b.Kind)
            {
                case BindKind.Instance: return b.Instance;
                case BindKind.Resolve: return ResolveRequired(type, null, null);
                case BindKind.Method:
                    // Zenject's InjectContext also carries the requested type, its id and the
                    // object being injected into; only Container is filled in here.
                    object made = b.Method(new InjectContext { Container = this });
                    created?.Invoke(made);
                    return made;
                case BindKind.Prefab:
                case BindKind.PrefabResource:
                    object main = null;
                    InstantiatePrefabCore(b.Kind == BindKind.Prefab ? b.Prefab : LoadPrefab(b.ResourcePath), b.Group, type, args, o => { main = o; created?.Invoke(o); });
                    return main;
                default: return New(type, b.Group, args, created);
            }
        }

        object New(Type type, string group, List<ExtraArg> args, Action<object> created)
        {
            // Zenject refuses to create a Component through its plain instantiator and asks for a
            // prefab or InstantiateComponent; this stub instead adds it to a new inactive
            // GameObject named after the type, under the group or DefaultParent.
            if (typeof(Component).IsAssignableFrom(type))
            {
                var go = new GameObject(type.Name);
                go.SetActive(false);
                Place(go, group);
                var c = go.AddComponent(type);
                created?.Invoke(c);
                InjectInto(c, args);
                go.SetActive(true);
                return c;
            }
            if (type.IsAbstract || type.IsInterface) throw new ZenjectException($"Cannot create '{type}': it is abstract or an interface; bind it To a concrete type");
            var ctors = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var ctor = ctors.FirstOrDefault(c => c.IsDefined(typeof(InjectAttributeBase), false))
                ?? (ctors.Length == 1 ? ctors[0] : null)
                ?? ctors.OrderBy(c => c.IsPublic ? 0 : 1).ThenBy(c => c.GetParameters().Length).FirstOrDefault();
            object obj = ctor == null ? Activator.CreateInstance(type)
                : Call(() => ctor.Invoke(ctor.GetParameters().Select(p => ResolveParameter(p, type, args)).ToArray()), type);
            created?.Invoke(obj);
            // Zenject throws when extra arguments are still unused after injection; here any
            // leftover arguments are ignored.
            InjectInto(obj, args);
            return obj;
        }

        static object Call(Func<object> call, Type type)
        {
            try { return call(); }
            catch (TargetInvocationException e) { throw new ZenjectException($"Error while injecting '{type}': {e.InnerException?.Message}", e.InnerException ?? e); }
        }

        object ResolveParameter(ParameterInfo p, Type into, List<ExtraArg> args)
        {
            var attr = p.GetCustomAttribute<InjectAttributeBase>();
            if (TryResolveMember(p.ParameterType, attr?.Id, into, args, out var value)) return value;
            if (p.HasDefaultValue) return p.DefaultValue;
            if (attr != null && attr.Optional) return p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null;
            throw Missing(p.ParameterType, attr?.Id, into, p.Name);
        }

        bool TryResolveMember(Type type, object id, Type into, List<ExtraArg> args, out object value) =>
            ExtraArg.Take(args, type, out value) || TryResolve(type, id, into, out value);

        // Fields and properties first, base class first, then the [Inject] methods in the same order.
        void InjectInto(object obj, List<ExtraArg> args)
        {
            if (obj == null) throw new ZenjectException("Inject was given null");
            var type = obj.GetType();
            var plan = InjectPlan.For(type);
            foreach (var m in plan.Members)
            {
                if (TryResolveMember(m.Type, m.Attr.Id, type, args, out var value)) m.Set(obj, value);
                else if (!m.Attr.Optional) throw Missing(m.Type, m.Attr.Id, type, m.Name);
            }
            foreach (var method in plan.Methods)
                Call(() => method.Invoke(obj, method.GetParameters().Select(p => ResolveParameter(p, type, args)).ToArray()), type);
        }

        static GameObject LoadPrefab(string path) =>
            Resources.Load<GameObject>(path) ?? throw new ZenjectException($"No prefab found at resource path '{path}'");

        void Place(GameObject go, string group)
        {
            var parentTransform = group != null ? Group(group) : DefaultParent;
            if (parentTransform) go.transform.SetParent(parentTransform, false);
        }

        Transform Group(string name)
        {
            if (groups.TryGetValue(name, out var t) && t) return t;
            var go = new GameObject(name);
            if (DefaultParent) go.transform.SetParent(DefaultParent, false);
            return groups[name] = go.transform;
        }

        // The copy is made inactive, injected, then activated, so that its Awake sees the injected members.
        GameObject InstantiatePrefabCore(Object prefab, string group, Type main, List<ExtraArg> args, Action<object> created)
        {
            var source = prefab as GameObject ?? (prefab as Component)?.gameObject;
            if (!source) throw new ZenjectException($"Cannot instantiate a missing prefab{(main != null ? $" for '{main}'" : "")}");
            bool active = source.activeSelf;
            if (active) source.SetActive(false);
            GameObject go;
            try { go = (GameObject)Object.Instantiate(source); }
            finally { if (active) source.SetActive(true); }
            Place(go, group);
            Component mainComponent = null;
            if (main != null)
            {
                mainComponent = go.GetComponentsInChildren(main, true).FirstOrDefault();
                if (!mainComponent) throw new ZenjectException($"Prefab '{source.name}' has no component '{main}'");
                created?.Invoke(mainComponent);
            }
            foreach (var mb in go.GetComponentsInChildren<MonoBehaviour>(true))
                InjectInto(mb, ReferenceEquals(mb, mainComponent) ? args : null);
            if (active) go.SetActive(true);
            return go;
        }

        // ---- public instantiation and injection ----

        public T Instantiate<T>(IEnumerable<object> extraArgs) => (T)New(typeof(T), null, ExtraArg.From(extraArgs), null);

        public void Inject(object injectable) => InjectInto(injectable, null);

        public void InjectGameObject(GameObject gameObject)
        {
            foreach (var mb in gameObject.GetComponentsInChildren<MonoBehaviour>(true)) InjectInto(mb, null);
        }

        public GameObject InstantiatePrefab(Object prefab) => InstantiatePrefabCore(prefab, null, null, null, null);
        public GameObject InstantiatePrefabResource(string resourcePath) => InstantiatePrefab(LoadPrefab(resourcePath));

        public T InstantiatePrefabForComponent<T>(Object prefab, IEnumerable<object> extraArgs)
        {
            object main = null;
            InstantiatePrefabCore(prefab, null, typeof(T), ExtraArg.From(extraArgs), o => main = o);
            return (T)main;
        }

        public T InstantiateComponent<T>(GameObject gameObject) where T : Component
        {
            var c = gameObject.AddComponent<T>();
            InjectInto(c, null);
            return c;
        }
    }

    internal enum BindKind { New, Instance, Resolve, Prefab, PrefabResource, Method }
    internal enum BindScope { Transient, Cached, Single }

    // One binding statement: the contract types it answers, how it makes its object and how long it keeps it.
    internal sealed class Binding
    {
        public readonly List<Type> Contracts;
        public object Id;
        public Type Concrete;          // null: each contract type makes itself
        public BindKind Kind;
        public object Instance;
        public Object Prefab;
        public string ResourcePath;
        public string Group;
        public BindScope Scope;
        public Type[] InjectedInto;    // WhenInjectedInto
        public bool NonLazy;
        public Type Product;           // BindFactory: what the factory makes; Kind and the prefab say how
        public readonly Dictionary<Type, object> Cache = new Dictionary<Type, object>();
        public Func<InjectContext, object> Method;  // FromMethod

        public Binding(IEnumerable<Type> contracts) { Contracts = contracts.Distinct().ToList(); }

        public bool Matches(object id, Type into) =>
            Equals(Id, id) && (InjectedInto == null || (into != null && InjectedInto.Any(t => t.IsAssignableFrom(into))));
    }

    // An extra argument of Instantiate or a factory's Create: it fills the first member of its type.
    internal sealed class ExtraArg
    {
        public Type Type;
        public object Value;
        public bool Used;

        /// <summary>
        /// Zenject throws on a null extra argument, because its type cannot be known; this stub
        /// drops nulls, so the member they were meant for is resolved from the bindings instead.
        /// </summary>
        public static List<ExtraArg> From(IEnumerable<object> values) =>
            values?.Where(v => v != null).Select(v => new ExtraArg { Type = v.GetType(), Value = v }).ToList();

        public static bool Take(List<ExtraArg> args, Type type, out object value)
        {
            var a = args?.FirstOrDefault(x => !x.Used && type.IsAssignableFrom(x.Type));
            value = a?.Value;
            if (a == null) return false;
            a.Used = true;
            return true;
        }
    }

    // The [Inject] members of a type, found once by reflection.
    internal sealed class InjectPlan
    {
        internal sealed class Member
        {
            public string Name;
            public Type Type;
            public InjectAttributeBase Attr;
            public Action<object, object> Set;
        }

        static readonly Dictionary<Type, InjectPlan> plans = new Dictionary<Type, InjectPlan>();
        public readonly List<Member> Members = new List<Member>();
        public readonly List<MethodInfo> Methods = new List<MethodInfo>();

        public static InjectPlan For(Type type)
        {
            lock (plans)
            {
                if (!plans.TryGetValue(type, out var plan)) plans[type] = plan = Build(type);
                return plan;
            }
        }

        static InjectPlan Build(Type type)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
            var plan = new InjectPlan();
            var seen = new HashSet<(Module, int)>();
            foreach (var t in chain)
            {
                foreach (var f in t.GetFields(flags))
                {
                    var a = f.GetCustomAttribute<InjectAttributeBase>();
                    if (a != null) plan.Members.Add(new Member { Name = f.Name, Type = f.FieldType, Attr = a, Set = f.SetValue });
                }
                foreach (var p in t.GetProperties(flags))
                {
                    var a = p.GetCustomAttribute<InjectAttributeBase>();
                    if (a == null) continue;
                    var setter = p.GetSetMethod(true);
                    var backing = t.GetField($"<{p.Name}>k__BackingField", flags);
                    if (setter == null && backing == null) throw new ZenjectException($"[Inject] property '{t}.{p.Name}' has no setter");
                    plan.Members.Add(new Member { Name = p.Name, Type = p.PropertyType, Attr = a, Set = setter != null ? (o, v) => p.SetValue(o, v) : backing.SetValue });
                }
            }
            foreach (var t in chain)
                foreach (var m in t.GetMethods(flags))
                    if (m.IsDefined(typeof(InjectAttributeBase), false) && seen.Add((m.GetBaseDefinition().Module, m.GetBaseDefinition().MetadataToken))) plan.Methods.Add(m);
            return plan;
        }
    }
}
