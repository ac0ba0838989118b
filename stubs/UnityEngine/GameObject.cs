// Stand-in for Unity's GameObject: components, activation, tags, layers, scenes and cloning of a hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Imitates a game object with a static registry of every live object and a component list
    /// whose Transform entry is also held in transform. Activation cascades through parents and is
    /// reported to EngineLoop, and the component searches skip destroyed entries. Clone first
    /// rebuilds the hierarchy. It then copies serialized fields through a source-to-copy map, so
    /// references inside the hierarchy point to the copies.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal SceneData sceneData;
        bool active = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            all.Add(this);
            sceneData = SceneManager.ActiveSceneData;
            sceneData.roots.Add(this);
            Attach(new Transform());
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform { get; private set; }
        /// <summary>
        /// Any string is accepted as a tag in this stub; Unity throws for a tag that is not defined
        /// in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// There is no range check here; Unity accepts only layers 0 to 31 and reports an error for
        /// any other value.
        /// </summary>
        public int layer { get; set; }
        public Scene scene => transform.root.gameObject.sceneData.Scene;
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool before = activeInHierarchy;
            active = value;
            if (before != activeInHierarchy) EngineLoop.HierarchyActivationChanged(this, !before);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var required in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (required != null && !required.IsAbstract && GetComponent(required) == null) AddComponent(required);
            var c = Create(type);
            if (c is Transform t) { ReplaceTransform(t); return t; }
            Attach(c);
            EngineLoop.ComponentAdded(c);
            return c;
        }

        // As Unity does, a component without a parameterless constructor is created without running one.
        static Component Create(Type type) => (Component)(type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
            ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type));

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is Transform t) transform = t;
        }

        void ReplaceTransform(Transform t)
        {
            var old = transform;
            t.CopyFrom(old);
            t.parentTransform = old.parentTransform;
            t.children.AddRange(old.children);
            foreach (var child in t.children) child.parentTransform = t;
            if (t.parentTransform != null) t.parentTransform.children[t.parentTransform.children.IndexOf(old)] = t;
            components[components.IndexOf(old)] = t;
            t.gameObject = this;
            transform = t;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => c && type.IsInstanceOfType(c));
        public Component GetComponent(string type) => components.FirstOrDefault(c => c && c.GetType().Name == type);
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public T[] GetComponents<T>() => components.Where(c => c is T && c).Cast<T>().ToArray();
        public Component[] GetComponents(Type type) => components.Where(c => c && type.IsInstanceOfType(c)).ToArray();
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public Component GetComponentInChildren(Type type) => GetComponentsInChildren(type, false).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var found = new List<Component>();
            void Walk(GameObject go)
            {
                if (!includeInactive && !go.activeInHierarchy) return;
                found.AddRange(go.GetComponents(type));
                foreach (var child in go.transform.children.ToArray()) Walk(child.gameObject);
            }
            Walk(this);
            return found.ToArray();
        }

        public T GetComponentInParent<T>() => GetComponentsInParent<T>().FirstOrDefault();
        public T GetComponentInParent<T>(bool includeInactive) => GetComponentsInParent<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            for (var t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) found.AddRange(t.gameObject.GetComponents<T>());
            return found.ToArray();
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                var parts = name.Trim('/').Split(new[] { '/' }, 2);
                foreach (var root in all.Where(g => g && g.activeInHierarchy && g.transform.parent == null && g.name == parts[0]))
                {
                    var t = root.transform.Find(parts[1]);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return all.FirstOrDefault(g => g && g.activeInHierarchy && g.name == name);
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        /// <summary>
        /// An undefined tag just finds nothing in this stub, while Unity throws for it.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => all.Where(g => g && g.activeInHierarchy && g.tag == tag).ToArray();

        internal void MoveToScene(SceneData target)
        {
            sceneData.roots.Remove(this);
            sceneData = target;
            if (transform.parent == null) target.roots.Add(this);
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            // OnDestroy runs from the top down, while the children are still there
            bool wasActive = activeInHierarchy;
            foreach (var c in components.ToArray()) EngineLoop.ComponentDestroyed(c, wasActive);
            foreach (var child in transform.children.ToArray()) child.gameObject.DestroyNow();
            transform.parent?.children.Remove(transform);
            sceneData.roots.Remove(this);
            all.Remove(this);
            foreach (var c in components) c.destroyed = true;
            destroyed = true;
        }

        // Instantiate: the hierarchy is copied with its serialized fields; references inside it point to the copies.
        internal GameObject Clone()
        {
            var map = new Dictionary<Object, Object>();
            var clone = CloneTree(this, null, map);
            clone.name = name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component source && !(source is Transform))
                    foreach (var f in SerializedFields(source.GetType()))
                        f.SetValue(pair.Value, Remap(f.GetValue(source), map));
            foreach (var c in clone.GetComponentsInChildren<Component>(true)) EngineLoop.ComponentAdded(c);
            return clone;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = source.active };
            map[source] = go;
            if (source.transform.GetType() != typeof(Transform)) go.ReplaceTransform((Transform)Activator.CreateInstance(source.transform.GetType(), true));
            go.transform.CopyFrom(source.transform);
            if (parent != null) go.transform.SetParent(parent, false);
            map[source.transform] = go.transform;
            foreach (var c in source.components.Where(c => !(c is Transform) && c))
            {
                var copy = Create(c.GetType());
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (var child in source.transform.children) CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        static int depth;
        static readonly MethodInfo MemberwiseCloneMethod = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // A plain [Serializable] object or struct is serialized by value: the copy gets its own, with its serialized
            // fields (to Unity's depth of ten, which also ends a loop of references)
            if (value != null && (value.GetType().IsClass || IsOwnStruct(value.GetType())) && !(value is string) && value.GetType().IsSerializable
                && !(value is Delegate) && value.GetType().Namespace?.StartsWith("System") != true && depth < 10)
            {
                var copy = MemberwiseCloneMethod.Invoke(value, null);
                depth++;
                try
                {
                    foreach (var f in SerializedFields(value.GetType()))
                        f.SetValue(copy, Remap(f.GetValue(value), map));
                }
                finally { depth--; }
                return copy;
            }
            return value;
        }

        // A struct of the program's (not the engine's values: vectors, colours...), which may hold references
        static bool IsOwnStruct(Type type) => type.IsValueType && !type.IsPrimitive && !type.IsEnum && type.Namespace?.StartsWith("UnityEngine") != true;
    }
}
