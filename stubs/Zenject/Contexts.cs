// Stand-in for Zenject: the project and scene contexts, which install, inject, initialize, tick and dispose.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zenject
{
    public interface IInitializable { void Initialize(); }
    public interface ITickable { void Tick(); }
    public interface ILateTickable { void LateTick(); }
    public interface IFixedTickable { void FixedTick(); }

    public abstract class Context : MonoBehaviour
    {
        /// <summary>
        /// Zenject contexts also take a list of installer prefabs; this stub has only these two
        /// lists.
        /// </summary>
        public List<MonoInstaller> Installers = new List<MonoInstaller>();
        public List<ScriptableObjectInstaller> ScriptableObjectInstallers = new List<ScriptableObjectInstaller>();

        List<ITickable> tickables = new List<ITickable>();
        List<ILateTickable> lateTickables = new List<ILateTickable>();
        List<IFixedTickable> fixedTickables = new List<IFixedTickable>();
        List<IDisposable> disposables = new List<IDisposable>();

        public DiContainer Container { get; private set; }
        public bool HasRun => Container != null;

        // The MonoBehaviours to inject are gathered before the installers run, so objects the bindings make are not injected twice.
        protected void RunWith(DiContainer parentContainer, IEnumerable<GameObject> roots, Transform defaultParent)
        {
            var container = new DiContainer(parentContainer) { DefaultParent = defaultParent };
            Container = container;
            var installers = ScriptableObjectInstallers.Where(i => i).Cast<IInstaller>().Concat(Installers.Where(i => i)).ToList();
            var injectables = roots.Where(r => r).SelectMany(r => r.GetComponentsInChildren<MonoBehaviour>(true))
                .Where(mb => !(mb is Context) && !installers.Contains(mb as IInstaller)).ToList();
            foreach (var installer in installers)
            {
                container.Inject(installer);
                installer.InstallBindings();
            }
            foreach (var mb in injectables) if (mb) container.Inject(mb);
            container.ResolveNonLazy();
            // Zenject's managers order initializables and tickables by priorities set with
            // BindExecutionOrder; this stub runs them in the order of their bindings.
            foreach (var i in container.ResolveLocal<IInitializable>()) i.Initialize();
            tickables = container.ResolveLocal<ITickable>();
            lateTickables = container.ResolveLocal<ILateTickable>();
            fixedTickables = container.ResolveLocal<IFixedTickable>();
            disposables = container.ResolveLocal<IDisposable>();
        }

        protected virtual void Update() { foreach (var t in tickables.ToList()) t.Tick(); }
        protected virtual void LateUpdate() { foreach (var t in lateTickables.ToList()) t.LateTick(); }
        protected virtual void FixedUpdate() { foreach (var t in fixedTickables.ToList()) t.FixedTick(); }

        protected virtual void OnDestroy()
        {
            var toDispose = disposables;
            tickables = new List<ITickable>();
            lateTickables = new List<ILateTickable>();
            fixedTickables = new List<IFixedTickable>();
            disposables = new List<IDisposable>();
            foreach (var d in toDispose) d.Dispose();
        }
    }

    [DefaultExecutionOrder(-10000)]
    public class ProjectContext : Context
    {
        static ProjectContext instance;

        public static ProjectContext Instance
        {
            get
            {
                // Zenject loads a ProjectContext prefab from Resources; this stub instead takes a
                // ProjectContext already in a loaded scene, even an inactive one, or else adds one
                // to a new empty object with no installers.
                if (!instance) instance = FindObjectOfType<ProjectContext>(true) ?? new GameObject("ProjectContext").AddComponent<ProjectContext>();
                if (!instance.HasRun) instance.Run();
                return instance;
            }
        }

        protected virtual void Awake()
        {
            if (instance && instance != this) { Debug.LogError("There is already a ProjectContext; this one is destroyed"); Destroy(gameObject); return; }
            instance = this;
            DontDestroyOnLoad(gameObject);
        }

        public void Run()
        {
            if (HasRun) return;
            if (!instance) instance = this;
            DontDestroyOnLoad(gameObject);
            RunWith(null, new[] { gameObject }, transform);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (instance == this) instance = null;
        }
    }

    [DefaultExecutionOrder(-9999)]
    public class SceneContext : Context
    {
        public bool AutoRun = true;

        protected virtual void Awake()
        {
            if (AutoRun) Run();
        }

        public void Run()
        {
            if (HasRun) return;
            RunWith(ProjectContext.Instance.Container, gameObject.scene.GetRootGameObjects(), null);
        }
    }
}
