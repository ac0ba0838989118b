using System.Collections.Generic;
using System.IO;
using TellaDor;
using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.SimulatorModes;
using TellaDor.Services.Registry;
using TellaDor.Services.Replay;
using UnityEngine;
using Zenject;

namespace Host
{
    public static class Replay
    {
        static IExerciseConfiguration chosen;

        public static ISimulatorModes Mode { get; private set; }

        public static bool IsReplay(string configurationFile) => Modes(configurationFile).IsReplayMode();

        static ISimulatorModes Modes(string configurationFile) => new ConfiguredSimulatorModes(new ConfigurationFromFile(configurationFile));

        public static void Play(string configurationFile)
        {
            Mode = Modes(configurationFile);
            Boot.Start();
        }

        public static void Stop() => Mode = null;

        public class SceneInstaller : MonoInstaller
        {
            public override void InstallBindings() => Container.BindInstance(Mode);
        }

        public static void ChooseExercise(Dictionary<string, string> exercise)
        {
            var context = Boot.Project.Resolve<IContextService>();
            if (exercise.TryGetValue("SESSION_ID", out var session))
                context.SetVariableValue("SessionID", session);
            // The instructor's selected exercises, "\0"-separated, the first its scenario (EnvironmentInstaller)
            if (exercise.TryGetValue("SCENARIO", out var scene))
                context.SetVariableValue("Scene", scene);
            if (context.CurrentExerciseConfiguration != null && context.CurrentExerciseConfiguration != chosen)
                return;
            chosen = exercise.TryGetValue("EXERCISE_ID", out var id) && exercise.TryGetValue("SCENARIO", out var scenario)
                ? new ExerciseConfiguration(new ExerciseTemplate(id, exercise.TryGetValue("EXERCISE_TYPE", out var type) ? type : id, "") { Scenery = scenario }) { Id = id }
                : null;
            context.CurrentExerciseConfiguration = chosen;
        }

        public static void Register(System.Func<string, GameObject> prefab)
        {
            // The project's Temp folder, where the session's recording goes
            Directory.CreateDirectory("Temp");
            var serviceRecorder = prefab("ServiceRecorder");
            serviceRecorder.AddComponent<ReplayIdentity>().prefabName = serviceRecorder.name;
            serviceRecorder.AddComponent<ReplayServicesDescriptor>();
            Resources.Register(serviceRecorder.name, serviceRecorder);
            var recordService = prefab(ReplayInstaller.RecordServicePrefab);
            recordService.AddComponent<RecordService>().serviceRecorder = serviceRecorder;
            Resources.Register(ReplayInstaller.RecordServicePrefab, recordService);
            var replayService = prefab(ReplayInstaller.SceneReplayServicePrefab);
            replayService.AddComponent<SceneReplayService>();
            Resources.Register(ReplayInstaller.SceneReplayServicePrefab, replayService);

            foreach (string machine in new[] { Vehicles.Machine, Vehicles.Forklift })
                foreach (string piece in new[] { "Root", "Physics", "CameraPivot", "Lights" })
                    MarkForReplay("Vehicles/" + machine + "/" + piece);
            // The Vehicle Physics Pro vehicles' physics and 3D model; not their root, whose dynamics and input rig,
            // created again without the physics that they start on, would fail every frame of the replay, nor their
            // lights, whose player looks for them on a piece that is the vehicle and has its meshes (none of theirs)
            foreach (string vehicle in new[] { Vehicles.Truck, Vehicles.CraneTruck, Vehicles.Backhoe, Vehicles.Bulldozer, Vehicles.MiningTruck, Vehicles.Motorcycle, Vehicles.Mixer, Vehicles.Pickup })
                foreach (string piece in new[] { "Physics", "Model" })
                    MarkForReplay("Vehicles/" + vehicle + "/" + piece);

            var physics = Resources.Load<GameObject>("Vehicles/" + Vehicles.Machine + "/Physics");
            var bodies = new List<Transform>();
            foreach (var body in physics.GetComponentsInChildren<AGXUnity.RigidBody>(true))
                bodies.Add(body.transform);
            physics.AddComponent<AGXMultipleRigidbodiesDescriptor>().Transforms = bodies;
            physics.AddComponent<DumperVPPDescriptor>().BucketTransform = bodies.Find(body => body.name == "DumpBody");
        }

        // A prefab whose instances the replay records, and creates again by its resource name
        static void MarkForReplay(string resource)
        {
            var go = Resources.Load<GameObject>(resource);
            if (go == null)
                return;
            go.AddComponent<ReplayIdentity>().prefabName = resource;
            go.AddComponent<RegistrableIdentity>().registryTypes.Add(RegistryType.Replay);
        }
    }
}
