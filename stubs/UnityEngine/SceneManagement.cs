// Stand-in for Unity's scene management: scenes are built in code by builders that the host registers by name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Imitates Unity's SceneManager: each scene is a builder the host registers by name and runs
    /// when the scene loads, and loads queued by LoadSceneAsync finish when RunPendingLoads runs.
    /// </summary>
    public enum LoadSceneMode { Single, Additive }

    internal sealed class SceneData
    {
        public string name;
        public int buildIndex, handle;
        public bool isLoaded;
        public readonly List<GameObject> roots = new List<GameObject>();
        public Scene Scene => new Scene(this);
    }

    public struct Scene
    {
        readonly SceneData data;
        internal Scene(SceneData data) { this.data = data; }
        public string name => data?.name;
        public bool isLoaded => data != null && data.isLoaded;
        public GameObject[] GetRootGameObjects() => data?.roots.Where(g => g).ToArray() ?? new GameObject[0];
        public static bool operator ==(Scene a, Scene b) => a.data == b.data;
        public static bool operator !=(Scene a, Scene b) => a.data != b.data;
        public override bool Equals(object o) => o is Scene s && s.data == data;
        public override int GetHashCode() => data?.handle ?? 0;
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<string> buildOrder = new List<string>();
        static readonly List<SceneData> loaded = new List<SceneData>();
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> pending = new List<(string, LoadSceneMode, AsyncOperation)>();
        static SceneData active, building;
        static int handles;
        internal static readonly SceneData DontDestroyScene = new SceneData { name = "DontDestroyOnLoad", buildIndex = -1, handle = -1, isLoaded = true };

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;

        public static void RegisterScene(string name, Action build)
        {
            builders[name] = build;
            if (!buildOrder.Contains(name)) buildOrder.Add(name);
        }

        internal static SceneData ActiveSceneData => building ?? active ?? (active = NewScene("Untitled"));

        static SceneData NewScene(string name)
        {
            var s = new SceneData { name = name, buildIndex = buildOrder.IndexOf(name), handle = ++handles, isLoaded = true };
            loaded.Add(s);
            return s;
        }

        public static Scene GetActiveScene() => ActiveSceneData.Scene;
        public static Scene GetSceneByName(string name) => loaded.FirstOrDefault(s => s.name == name)?.Scene ?? default;

        public static void LoadScene(string name) => LoadScene(name, LoadSceneMode.Single);
        public static void LoadScene(int buildIndex) => LoadScene(buildOrder[buildIndex]);
        /// <summary>
        /// Loads at once, unlike Unity, which completes a LoadScene call on the next frame.
        /// </summary>
        public static void LoadScene(string name, LoadSceneMode mode) => Load(name, mode);
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
        {
            if (!builders.ContainsKey(name)) { Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings"); return null; }
            var op = new AsyncOperation();
            pending.Add((name, mode, op));
            return op;
        }

        // Asynchronous loads finish at the start of the next frame.
        internal static void RunPendingLoads()
        {
            var now = pending.ToList();
            pending.Clear();
            foreach (var p in now) { Load(p.name, p.mode); p.op.Complete(); }
        }

        static void Load(string name, LoadSceneMode mode)
        {
            if (!builders.TryGetValue(name, out var build)) { Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings"); return; }
            if (mode == LoadSceneMode.Single) foreach (var s in loaded.ToList()) Unload(s);
            var scene = NewScene(name);
            if (mode == LoadSceneMode.Single || active == null) active = scene;
            var previous = building;
            building = scene;
            EngineLoop.BeginLoad();
            try { build(); }
            finally { building = previous; EngineLoop.EndLoad(); }
            Time.timeSinceLevelLoad = 0f;
            sceneLoaded?.Invoke(scene.Scene, mode);
        }
        public static bool UnloadScene(string name)
        {
            var s = loaded.FirstOrDefault(x => x.name == name);
            if (s == null) return false;
            Unload(s);
            return true;
        }

        static void Unload(SceneData s)
        {
            foreach (var go in s.roots.ToList()) go.DestroyNow();
            s.isLoaded = false;
            loaded.Remove(s);
            if (active == s) active = loaded.FirstOrDefault();
            sceneUnloaded?.Invoke(s.Scene);
        }
    }
}
