// The start: stands in for the Unity player. It builds the boot scene (the DI context with the project's installers),
// runs the frame loop at a fixed step for the seconds given on the command line, and exits.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace Host
{
    public static class Program
    {
        public const float FrameStep = 1f / 60f;

        public static int Main(string[] args)
        {
            float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 3f;
            Boot.Start();
            EngineLoop.Run(seconds, FrameStep);
            Debug.Log($"Host: ran {Time.frameCount} frames, {Time.time:F2} s of simulated time");
            return 0;
        }
    }

    /// <summary>What the boot scene holds in the Unity project: its scene context with the installers.</summary>
    public static class Boot
    {
        public const string SceneName = "Boot";
        public static SceneContext Context { get; private set; }

        public static void Start()
        {
            SceneManager.RegisterScene(SceneName, Build);
            SceneManager.LoadScene(SceneName);
        }

        static void Build()
        {
            Context = new GameObject("SceneContext").AddComponent<SceneContext>();
        }
    }
}
