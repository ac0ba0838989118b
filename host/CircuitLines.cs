// The circuit lines' settings (a scriptable-object installer with the line renderer's, the nodes' and canvases' and
// PICircuitLinesSync's prefabs), which the training manager's scene holds too, and the instructor's scene's installer. The machine that this process drives stands for the trainee's station's:
// its CircuitLineTMStep draws the lines of the exercise that the training manager made and answers the instructor's
// request for them. The log shows the lines that the instructor's station draws from the answer.
using System.Globalization;
using System.Linq;
using RouteCreator;
using TellaDor;
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace Host
{
    public static class CircuitLines
    {
        static GameObject prefabs;
        static CircuitLinesSettingsInstaller settings;

        public static void Install(GameObject go, SceneContext context)
        {
            context.ScriptableObjectInstallers.Add(Settings);
            context.Installers.Add(go.AddComponent<CircuitLinesInstaller>());
            go.AddComponent<Trainee>();
        }

        public class Trainee : MonoBehaviour, IInitializeInScene
        {
            [Inject] DiContainer container;
            [Inject] IOrchestrator orchestrator;
            [Inject] IContextService context;
            int drawn;

            [Inject]
            void Construct() => orchestrator.SubscribeInitializeInScene(this);

            // The trainee's station runs the exercise's circuit line step once its load completes, before the
            // instructor's station asks for the lines
            public void InitializeInScene()
            {
                var exercise = TrainingManagerRun.Exercise(context.CurrentExerciseConfiguration?.Id ?? "");
                if (exercise?.TrainingManagerExercise == null) return;
                // the free routes' settings, which the step does not read
                var step = container.Instantiate<CircuitLineTMStep>(new object[] { new FreeRoutesInstaller.FreeRouteSettings() });
                step.InitializeInScene(new ExerciseConfiguration(exercise));
                drawn = Renderers().Length;
                orchestrator.OnLoadComplete += Log;
            }

            void OnDestroy() => orchestrator.OnLoadComplete -= Log;

            static CircuitLineRenderer[] Renderers() => FindObjectsOfType<CircuitLineRenderer>();

            void Log()
            {
                foreach (var line in Renderers().Skip(drawn).Select(r => r._unityEngineLineRender))
                {
                    var points = Enumerable.Range(0, line.positionCount).Select(line.GetPosition).ToArray();
                    Debug.Log(string.Format(CultureInfo.InvariantCulture, "Circuit lines: the instructor's station draws the trainee's line of {0} points " +
                        "({1}), {2} m wide, {3} {4}", points.Length, string.Join(", ", points.Select(p => p.ToString("F2"))), line.startWidth,
                        line.material.name, line.material.color));
                }
            }
        }

        static void Register()
        {
            if (prefabs != null) return;
            prefabs = new GameObject("CircuitLinesPrefabs");
            prefabs.SetActive(false);
            Object.DontDestroyOnLoad(prefabs);
            var renderer = Prefab("CircuitLineRenderer", typeof(LineRenderer), typeof(CircuitLineRenderer));
            renderer.GetComponent<CircuitLineRenderer>()._unityEngineLineRender = renderer.GetComponent<LineRenderer>();
            settings = ScriptableObject.CreateInstance<CircuitLinesSettingsInstaller>();
            settings.CircuitLinesInstaller = new CircuitLinesInstaller.CircuitLineSettings
            {
                circuitLineRenderer = renderer,
                SimModeMaterial = new Material((Shader)null) { name = "CircuitLineSim" },
                TMModeMaterial = new Material((Shader)null) { name = "CircuitLineTM" },
                circuitLineNodePrefab = Prefab("CircuitLineNode", typeof(TmCircuitLineNode)),
                editCircuitLinesCanvas = Prefab("EditCircuitLinesCanvas", typeof(TellaDor.Services.TrainingManager.EditCircuitLinesCanvas)),
                distanceToNextNodeCanvas = Prefab("DistanceToNextNodeCanvas", typeof(TellaDor.Services.TrainingManager.DistanceToNextNodeCanvas)),
                nodeUISettings = new NodeUISettings(),
                piCircuitLineSyncPrefab = Prefab("PICircuitLinesSync", typeof(PICircuitLinesSync)),
                defaultLineWidth = 0.3f,
                lineHeightInSimMode = 0.02f,
            };
        }

        // The circuit lines' settings of the training manager's scene and of the instructor's
        internal static CircuitLinesSettingsInstaller Settings
        {
            get { Register(); return settings; }
        }

        static GameObject Prefab(string name, params System.Type[] components)
        {
            var go = new GameObject(name, components);
            go.transform.SetParent(prefabs.transform, false);
            return go;
        }
    }
}
