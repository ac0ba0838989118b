// Stand-in for Rewired (input devices): ReInput with its players, custom controllers and the action catalogue, updated once a frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Rewired
{
    public static class ReInput
    {
        static readonly List<Assembly> pendingAssemblies = new List<Assembly>();
        static readonly HashSet<Assembly> scanned = new HashSet<Assembly>();
        static readonly PlayerHelper playerHelper = new PlayerHelper();
        static readonly ControllerHelper controllerHelper = new ControllerHelper();
        static readonly MappingHelper mappingHelper = new MappingHelper();
        static Action inputSourceUpdate;
        static ReInputUpdater updater;
        static int tickedFrame = -1;

        static ReInput()
        {
            AppDomain.CurrentDomain.AssemblyLoad += (s, e) => { lock (pendingAssemblies) pendingAssemblies.Add(e.LoadedAssembly); };
            lock (pendingAssemblies) pendingAssemblies.AddRange(AppDomain.CurrentDomain.GetAssemblies());
        }

        /// <summary>
        /// Always true here; Rewired reports false until its Input Manager has initialized.
        /// </summary>
        public static bool isReady => true;
        public static PlayerHelper players { get { Touch(); return playerHelper; } }
        public static ControllerHelper controllers { get { Touch(); return controllerHelper; } }
        public static MappingHelper mapping { get { Touch(); return mappingHelper; } }

        public static event Action InputSourceUpdateEvent
        {
            add { Touch(); inputSourceUpdate += value; }
            remove { inputSourceUpdate -= value; }
        }

        internal static void Tick()
        {
            Touch();
            if (tickedFrame == Time.frameCount) return;
            tickedFrame = Time.frameCount;
            foreach (var handler in inputSourceUpdate?.GetInvocationList() ?? Array.Empty<Delegate>())
            {
                try { ((Action)handler)(); }
                catch (Exception e) { Debug.LogException(e); }
            }
            foreach (var p in playerHelper.list.ToArray()) p.Update();
            foreach (var p in playerHelper.list.ToArray()) p.Dispatch();
        }

        static void Touch()
        {
            LoadActions();
            if (updater) return;
            // Rewired runs from an Input Manager placed in a scene; here the first access creates
            // a hidden one that outlives scene loads.
            var go = new GameObject("Rewired Input Manager") { hideFlags = HideFlags.HideAndDontSave };
            UnityEngine.Object.DontDestroyOnLoad(go);
            updater = go.AddComponent<ReInputUpdater>();
        }

        // Reads the action constants of every newly loaded assembly that is built against these stand-ins.
        static void LoadActions()
        {
            Assembly[] batch;
            lock (pendingAssemblies)
            {
                if (pendingAssemblies.Count == 0) return;
                batch = pendingAssemblies.ToArray();
                pendingAssemblies.Clear();
            }
            var self = typeof(ReInput).Assembly.GetName().Name;
            foreach (var asm in batch)
            {
                if (!scanned.Add(asm) || asm.IsDynamic || asm.GetReferencedAssemblies().All(r => r.Name != self)) continue;
                Type[] types;
                try { types = asm.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (var t in types)
                    foreach (var f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly))
                        if (f.IsLiteral && f.FieldType == typeof(int) && f.GetCustomAttribute<Dev.ActionIdFieldInfo>() is Dev.ActionIdFieldInfo info)
                            mappingHelper.Add((int)f.GetRawConstantValue(), info.friendlyName ?? f.Name, f.Name);
            }
        }

        public sealed class PlayerHelper
        {
            internal readonly List<Player> list = new List<Player> { new Player(0, "Player0") };

            public IList<Player> Players => list.AsReadOnly();

            /// <summary>
            /// An unknown id or name adds a new player here, while Rewired only gives the players
            /// set up in its Input Manager.
            /// </summary>
            public Player GetPlayer(int playerId) => list.FirstOrDefault(p => p.id == playerId) ?? Add(new Player(playerId, "Player" + playerId));

            public Player GetPlayer(string name) =>
                name == null ? null : list.FirstOrDefault(p => p.name == name) ?? Add(new Player(list.Max(p => p.id) + 1, name));

            Player Add(Player p) { list.Add(p); return p; }
        }

        public sealed class ControllerHelper
        {
            internal readonly List<CustomController> custom = new List<CustomController>();
            int nextId;

            /// <summary>
            /// Any source id is accepted here and the controller gets one element per known action
            /// name; Rewired builds it from the custom controller definition that the id names.
            /// </summary>
            public CustomController CreateCustomController(int sourceId, string tag = null)
            {
                var c = new CustomController(nextId++, sourceId, tag);
                foreach (var name in mappingHelper.names.Values) c.Element(name);
                custom.Add(c);
                return c;
            }

            public void DestroyCustomController(CustomController controller)
            {
                custom.Remove(controller);
                foreach (var p in playerHelper.list) p.controllers.RemoveController(controller);
            }
        }

        public sealed class MappingHelper
        {
            internal readonly Dictionary<int, string> names = new Dictionary<int, string>();
            readonly Dictionary<string, int> ids = new Dictionary<string, int>();

            public int GetActionId(string actionName) => actionName != null && ids.TryGetValue(actionName, out var id) ? id : -1;

            internal void Add(int id, string name, string constantName)
            {
                if (names.ContainsKey(id)) return;
                names[id] = name;
                ids.TryAdd(name, id);
                ids.TryAdd(constantName, id);
                foreach (var c in controllerHelper.custom) c.Element(name);
                foreach (var p in playerHelper.list)
                    foreach (var map in p.controllers.maps.list) map.AddDefault(id, name);
            }
        }
    }

    // Runs the input update every frame even when nothing reads input; reads run it first when they come earlier.
    [DefaultExecutionOrder(-10000)]
    internal sealed class ReInputUpdater : MonoBehaviour
    {
        void Update() => ReInput.Tick();
    }
}
