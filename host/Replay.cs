using System.Collections.Generic;
using System.IO;
using System.Linq;
using TellaDor;
using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.SimulatorModes;
using TellaDor.Services.Registry;
using TellaDor.Services.Replay;
using UnityEngine;
using VehicleDynamics;
using VehicleFactory;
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
            Boot.Start(Mode.IsReplayMode() ? Recorded(Boot.LoadExercise()) : Boot.LoadExercise());
            if (!Mode.IsReplayMode())
                DebugMode.TestScene();
        }

        // The exercise of the session's recording, as the replay list opens it: the machine that the replay creates
        // again is the recorded one (a missing or cut-short recording is left to the replay's failure path)
        static Dictionary<string, string> Recorded(Dictionary<string, string> exercise)
        {
            try
            {
                var file = new ReplayFileManager("Temp/replay_" + exercise["SESSION_ID"] + ReplayFileManager.ZippedExtension);
                file.Close();
                foreach (var parameter in file.Parameters)
                    exercise[parameter.Key] = parameter.Value;
            }
            catch (IOException) { }
            catch (InvalidDataException) { }
            return exercise;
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

            // Every piece of every machine of the vehicle database, as the product's prefabs are marked, and the AGX
            // machines' bodies, which the replay puts back where they were
            var database = Resources.Load<GameObject>("VehicleDatabase").GetComponent<VehiclePiecesCollection>();
            foreach (var trailer in database.Trailers)
                foreach (var piece in new[] { trailer.rootPrefab, trailer.physicsPrefab, trailer.model3DPrefab, trailer.frontJointPrefab })
                    MarkForReplay(piece.assetNameInBundle);
            foreach (var machine in database.MotorVehicles)
            {
                foreach (var piece in new[] { machine.rootPrefab, machine.physicsPrefab, machine.cameraPivotPrefab, machine.model3DPrefab, machine.lightsPrefab, machine.behindJointPrefab })
                    if (piece != null)
                        MarkForReplay(piece.assetNameInBundle);
                // and the dust that its root creates
                var root = Resources.Load<GameObject>(machine.rootPrefab.assetNameInBundle);
                foreach (var dust in new[] { root.GetComponent<DustParticleComponent>()?._particleSystem.gameObject, root.GetComponent<MultiDustParticleComponent>()?._particleGO })
                    if (dust != null)
                    {
                        MarkForReplay(dust.name, dust);
                    }
                var go = Resources.Load<GameObject>(machine.physicsPrefab.assetNameInBundle);
                var bodies = go.GetComponentsInChildren<AGXUnity.RigidBody>(true).Select(body => body.transform).ToList();
                if (bodies.Count > 0)
                    go.AddComponent<AGXMultipleRigidbodiesDescriptor>().Transforms = bodies;
            }
            // The trucks that the traffic parks to be loaded, and the minimap that its service creates
            MarkForReplay("LoadableTruck");
            var map = (GameObject)typeof(MiniMapService).GetField("_miniMapPrefab", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .GetValue(Resources.Load<GameObject>(HUDInstaller.MiniMapServicePrefab).GetComponent<MiniMapService>());
            MarkForReplay(map.name, map);

            var physics = Resources.Load<GameObject>("Vehicles/" + Vehicles.Machine + "/Physics");
            // The dumper's bucket, its own transform, which follows the dump body
            physics.AddComponent<DumperVPPDescriptor>().BucketTransform = ReplayNet.Child(physics.transform.Find("FakeVehicle/DumpBody").gameObject, "Bucket").transform;
        }

        // A prefab that is not yet a resource: the dust, the minimap, the crane's loads
        internal static void MarkForReplay(string resource, GameObject go)
        {
            Resources.Register(resource, go);
            MarkForReplay(resource);
        }

        // A prefab whose instances the replay records, and creates again by its resource name
        internal static void MarkForReplay(string resource)
        {
            var go = Resources.Load<GameObject>(resource);
            if (go == null)
                return;
            go.AddComponent<ReplayIdentity>().prefabName = resource;
            go.AddComponent<RegistrableIdentity>().registryTypes.Add(RegistryType.Replay);
        }
    }
}
