// Stand-in for Unity's player loop: sends the MonoBehaviour messages, runs coroutines, Invoke timers and deferred
// Destroy, and keeps Time. The host drives it with Frame(dt) or Run(seconds, frameStep).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DefaultExecutionOrder : Attribute
    {
        public int order { get; }
        public DefaultExecutionOrder(int order) { this.order = order; }
    }

    public static class EngineLoop
    {
        sealed class State { public bool awoken, started, enabledSent; }
        sealed class Timer { public MonoBehaviour owner; public string method; public float at, repeat; }

        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly Dictionary<MonoBehaviour, State> states = new Dictionary<MonoBehaviour, State>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly List<(Object obj, float at)> pendingDestroy = new List<(Object, float)>();
        static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int loading;
        static float accumulator;

        public static void Run(float seconds, float frameStep = 1f / 60f)
        {
            int frames = Mathf.CeilToInt(seconds / frameStep);
            for (int i = 0; i < frames; i++) Frame(frameStep);
        }

        public static void Frame(float dt)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.unscaledTime += dt;
            // Advances by the simulated frame step rather than the wall clock, unlike Unity. So
            // WaitForSecondsRealtime here follows the frames fed to Frame or Run.
            Time.realtimeSinceStartup += dt;
            Time.frameDeltaTime = Mathf.Min(dt, Time.maximumDeltaTime) * Time.timeScale;
            SceneManagement.SceneManager.RunPendingLoads();
            CallStarts();
            accumulator += Time.frameDeltaTime;
            while (accumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                accumulator -= Time.fixedDeltaTime;
                Time.fixedTime += Time.fixedDeltaTime;
                Time.inFixedTimeStep = true;
                CallStarts();
                Send("FixedUpdate");
                if (Physics.autoSimulation) Physics.Simulate(Time.fixedDeltaTime);
                Time.inFixedTimeStep = false;
                Resume(c => c.waitingOn is WaitForFixedUpdate);
            }
            Time.time += Time.frameDeltaTime;
            Time.timeSinceLevelLoad += Time.frameDeltaTime;
            Send("Update");
            RunTimers();
            Resume(c => !(c.waitingOn is WaitForFixedUpdate || c.waitingOn is WaitForEndOfFrame) && Ready(c));
            Send("LateUpdate");
            Resume(c => c.waitingOn is WaitForEndOfFrame);
            foreach (var d in pendingDestroy.Where(d => d.at <= Time.time).ToList()) { pendingDestroy.Remove(d); if (d.obj) d.obj.DestroyNow(); }
        }

        static bool Ready(Coroutine c)
        {
            switch (c.waitingOn)
            {
                case WaitForSeconds _: return Time.time >= c.resumeAt;
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                default: return Time.frameCount >= c.resumeAt;
            }
        }

        // A scene that is being built defers Awake/OnEnable until all of its objects exist, earliest execution order first.
        internal static void BeginLoad() => loading++;
        internal static void EndLoad()
        {
            if (--loading > 0) return;
            var queue = pendingAwake.OrderBy(Order).ToList();
            pendingAwake.Clear();
            foreach (var mb in queue) if (mb && mb.gameObject.activeInHierarchy) Activate(mb);
        }

        /// <summary>
        /// DefaultExecutionOrder is read only to order deferred Awake/OnEnable in EndLoad. Start,
        /// FixedUpdate, Update and LateUpdate go out in the order behaviours were added. Unity
        /// orders all these messages by execution order.
        /// </summary>
        static int Order(MonoBehaviour mb) => mb.GetType().GetCustomAttribute<DefaultExecutionOrder>(true)?.order ?? 0;

        internal static void ComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            behaviours.Add(mb);
            states[mb] = new State();
            if (loading > 0) pendingAwake.Add(mb);
            else if (mb.gameObject.activeInHierarchy) Activate(mb);
        }

        static void Activate(MonoBehaviour mb)
        {
            var s = states[mb];
            if (!s.awoken) { s.awoken = true; Call(mb, "Awake"); }
            if (mb && mb.enabled && mb.gameObject.activeInHierarchy && !s.enabledSent) { s.enabledSent = true; Call(mb, "OnEnable"); }
        }

        static void Deactivate(MonoBehaviour mb)
        {
            var s = states[mb];
            if (s.enabledSent) { s.enabledSent = false; Call(mb, "OnDisable"); }
        }

        internal static void HierarchyActivationChanged(GameObject go, bool nowActive)
        {
            foreach (var mb in go.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (!states.ContainsKey(mb) || pendingAwake.Contains(mb)) continue;
                if (nowActive && mb.gameObject.activeInHierarchy) Activate(mb);
                else if (!nowActive) { Deactivate(mb); StopCoroutines(mb, c => true); }
            }
        }

        internal static void EnabledChanged(Behaviour b, bool value)
        {
            if (!(b is MonoBehaviour mb) || !states.ContainsKey(mb) || pendingAwake.Contains(mb)) return;
            if (value) Activate(mb); else Deactivate(mb);
        }

        internal static void ComponentDestroyed(Component c, bool wasActive)
        {
            if (!(c is MonoBehaviour mb) || !states.TryGetValue(mb, out var s)) return;
            if (s.enabledSent) { s.enabledSent = false; Call(mb, "OnDisable"); }
            if (s.awoken) Call(mb, "OnDestroy");
            StopCoroutines(mb, co => true);
            CancelInvoke(mb, null);
            behaviours.Remove(mb);
            states.Remove(mb);
            pendingAwake.Remove(mb);
        }

        internal static void ScheduleDestroy(Object obj, float delay) => pendingDestroy.Add((obj, Time.time + delay));

        static void CallStarts()
        {
            foreach (var mb in behaviours.ToArray())
                if (mb && states.TryGetValue(mb, out var s) && s.awoken && !s.started && mb.isActiveAndEnabled)
                {
                    s.started = true;
                    Call(mb, "Start");
                }
        }

        static void Send(string message)
        {
            foreach (var mb in behaviours.ToArray())
                if (mb && states.TryGetValue(mb, out var s) && s.started && mb.isActiveAndEnabled) Call(mb, message);
        }

        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return methods[(type, name)] = m;
        }

        internal static object Call(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = null;
            for (var t = mb.GetType(); t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(method => method.Name == name && method.GetParameters().Length == 1);
            return m?.Invoke(mb, new[] { value });
        }

        internal static object Call(MonoBehaviour mb, string name)
        {
            var m = Find(mb.GetType(), name);
            if (m == null) return null;
            try
            {
                var result = m.Invoke(mb, null);
                // Awake and OnEnable that return IEnumerator are run as coroutines here too. Unity
                // runs only Start this way.
                if (result is IEnumerator routine && (name == "Start" || name == "Awake" || name == "OnEnable")) mb.StartCoroutine(routine);
                return result;
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, mb); return null; }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { Owner = owner, Root = routine };
            if (routine == null) { co.done = true; return co; }
            // The name comes from the iterator's type name, so StopCoroutine(string) here can stop
            // a coroutine however it was started. Unity's stops only coroutines started with the
            // string overload.
            co.MethodName = routine.GetType().Name.Split('>')[0].TrimStart('<');
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (var co in coroutines.Where(c => c.Owner == owner && match(c)).ToList()) { co.done = true; coroutines.Remove(co); }
        }

        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (!co.Owner || !co.Owner.gameObject.activeInHierarchy) { co.done = true; coroutines.Remove(co); continue; }
                if (ready(co)) Step(co);
            }
        }

        static void Step(Coroutine co)
        {
            while (co.stack.Count > 0)
            {
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e, co.Owner); co.stack.Clear(); break; }
                if (!moved) { co.stack.Pop(); continue; }
                var current = top.Current;
                if (current is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitingOn = current;
                co.resumeAt = current is WaitForSeconds w ? Time.time + w.seconds : Time.frameCount + 1;
                return;
            }
            co.done = true;
            coroutines.Remove(co);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time, float repeat) =>
            timers.Add(new Timer { owner = owner, method = method, at = Time.time + time, repeat = repeat });
        internal static void CancelInvoke(MonoBehaviour owner, string method) => timers.RemoveAll(t => t.owner == owner && (method == null || t.method == method));
        internal static bool IsInvoking(MonoBehaviour owner, string method) => timers.Any(t => t.owner == owner && (method == null || t.method == method));

        static void RunTimers()
        {
            foreach (var t in timers.ToArray())
            {
                if (!t.owner) { timers.Remove(t); continue; }
                if (t.at > Time.time) continue;
                if (t.repeat > 0f) t.at += t.repeat; else timers.Remove(t);
                Call(t.owner, t.method);
            }
        }
    }

    public static class Time
    {
        internal static float frameDeltaTime;
        public static float deltaTime => inFixedTimeStep ? fixedDeltaTime : frameDeltaTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        public static float timeScale { get; set; } = 1f;
        public static float time { get; internal set; }
        public static float fixedTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static int frameCount { get; internal set; }
        public static bool inFixedTimeStep { get; internal set; }
    }
}
