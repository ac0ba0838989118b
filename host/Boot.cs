/*
 * Starts an exercise from its parameters, a string dictionary usually read from an XML file. Start
 * registers the templates and the Boot scene, validates the parameters through the project's
 * context service and loads that scene. The scene's registered builder, Build, then assembles a
 * Zenject SceneContext from the installers of every subsystem. The project-wide ProjectContext is
 * created on first access to Project and kept across loads. Context holds the scene context built
 * last, and Quit destroys its object, so Quit needs that scene to have been built.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using TellaDor;
using TellaDor.Services;
using TellaDor.Services.Orchestrator;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace Host
{
    public static class Boot
    {
        public const string SceneName = "Boot";
        public static SceneContext Context { get; private set; }
        static ProjectContext project;

        /// <summary>
        /// The first read creates the project context and later reads reuse it. Assets.Register
        /// already reads Project, so the project usually starts there.
        /// </summary>
        public static DiContainer Project => (project ?? (project = StartProject())).Container;

        public static void Start() => Start(LoadExercise());

        /// <summary>
        /// Assets.Register runs before RegisterScene and LoadScene, so the templates and scenario
        /// scenes exist by the time Build runs.
        /// </summary>
        public static void Start(Dictionary<string, string> exercise)
        {
            // No action is held when the exercise starts: the trainee's input device starts at rest
            Rewired.ReInput.players.GetPlayer(0).ClearActionValues();
            DeformableSurface.Configure(exercise);
            Assets.Register(exercise);
            // Build is only registered here; it runs when LoadScene loads this scene.
            SceneManager.RegisterScene(SceneName, Build);
            Project.Resolve<IContextService>().ValidateParameters(exercise);
            Infractions.Start(Project.Resolve<IContextService>(), exercise);
            Replay.ChooseExercise(exercise);
            SceneManager.LoadScene(SceneName);
        }

        public static void Quit() => Object.DestroyImmediate(Context.gameObject);

        static ProjectContext StartProject()
        {
            var go = new GameObject("ProjectContext");
            // Kept inactive while the installers are added, so they are in the list before the
            // context is activated and run.
            go.SetActive(false);
            var context = go.AddComponent<ProjectContext>();
            context.Installers.Add(go.AddComponent<GlobalServicesInstaller>());
            context.Installers.Add(go.AddComponent<GlobalOrchestratorInstaller>());
            Object.DontDestroyOnLoad(go);
            go.SetActive(true);
            context.Run();
            return context;
        }

        static void Build()
        {
            var go = new GameObject("SceneContext");
            // Overwritten on each Build, so Quit always acts on the latest scene.
            Context = go.AddComponent<SceneContext>();
            // The scene's mode first, when it runs another than the configuration's: the installers bind by it
            if (Replay.Mode != null) Context.Installers.Add(go.AddComponent<Replay.SceneInstaller>());
            if (TrainingManagerRun.Mode != null) Context.Installers.Add(go.AddComponent<TrainingManagerRun.SceneInstaller>());
            Context.Installers.Add(go.AddComponent<OrchestratorInstaller>());
            Context.Installers.Add(go.AddComponent<VehicleServicesInstaller>());
            var dataBus = go.AddComponent<DataBusInstaller>();
            dataBus.dataBusService = Resources.Load<GameObject>(Assets.DataBusService);
            Context.Installers.Add(dataBus);
            var telemetry = go.AddComponent<TelemetryInstaller>();
            // One template serves as both the telemetry and the AGX telemetry service.
            telemetry.telemetryService = telemetry.AGXTelemetryService = Resources.Load<GameObject>(Assets.TelemetryService);
            telemetry.piTelemetryService = Resources.Load<GameObject>(Assets.PITelemetryService);
            Context.Installers.Add(telemetry);
            new GameObject("TelemetryLog").AddComponent<TelemetryLog>();
            Context.Installers.Add(go.AddComponent<ReplayInstaller>());
            Context.Installers.Add(go.AddComponent<TrainingManagerInstaller>());
            if (TrainingManagerRun.Mode != null) TrainingManagerEditor.Install(go, Context);
            if (Replay.Mode?.IsInstructorMode() == true) CircuitLines.Install(go, Context);
            // machine is VEHICLE_TYPE, or null when it is absent. The same variable then feeds
            // ForkTruckYard, ContainerYard and Cockpit below.
            Context.Installers.Add(Cameras.Installer(go, Project.Resolve<IContextService>().OriginalExerciseParameteres.TryGetValue("VEHICLE_TYPE", out var machine) ? machine : null));
            Context.Installers.Add(Cameras.TrainingManagerInstaller(go));
            Infractions.Install(go, Context);
            Scenery.Install(go, Context);
            DeformableSurface.Install(go);
            Cycles.Install();
            Passengers.Install();
            ToolCargo.Install();
            Pallets.Install(go, Context);
            Vehicles.ForkTruckYard(machine);
            GenericParts.Install();
            Crane.Install(go, Context);
            ContainerYard.Install(machine);
            Hud.Install(go, Context);
            Cockpit.Install(go, Context, machine);
            DebugTools.Install();
            Screens.Configure(new GameObject("FsmConfigurator").AddComponent<FsmConfigurator>());
        }

        /// <summary>
        /// Each non-null property of ExerciseConfig becomes one entry, keyed by its XmlElement name
        /// or else its property name, with its ToString value. With no file given it reads
        /// Exercise.xml under the data path and adds no extra parameters. A key in the file's
        /// parameters that matches a property key makes the final ToDictionary throw.
        /// </summary>
        public static Dictionary<string, string> LoadExercise(string file = null)
        {
            ExerciseConfig config;
            using (var stream = File.OpenRead(file ?? Path.Combine(Application.dataPath, "Exercise.xml")))
                config = (ExerciseConfig)new XmlSerializer(typeof(ExerciseConfig)).Deserialize(stream);
            return typeof(ExerciseConfig).GetProperties()
                .Where(p => p.GetValue(config) != null)
                .ToDictionary(p => p.GetCustomAttribute<XmlElementAttribute>()?.ElementName ?? p.Name, p => p.GetValue(config).ToString())
                // and the product's parameters that the exercise file holds (DeformableSurface.Configure)
                .Concat(file == null ? new Dictionary<string, string>() : TellaDor.Configuration.ConfigurationFromFile.Read(file))
                .ToDictionary(p => p.Key, p => p.Value);
        }

        /// <summary>
        /// True when the root element is named ExerciseConfig. MoveToContent skips the declaration
        /// and whitespace, and a malformed file makes the reader throw.
        /// </summary>
        public static bool IsExercise(string file)
        {
            using (var reader = System.Xml.XmlReader.Create(file))
                return reader.MoveToContent() == System.Xml.XmlNodeType.Element && reader.Name == nameof(ExerciseConfig);
        }
    }
}
