// The training manager's run: the host is given a configuration file whose Configuration_SimulatorMode the boot
// scene runs (TrainingManager), and the exercise that the training manager opens: the one of data/Exercise.xml,
// from data/TrainingManager/<EXERCISE_ID>/Exercise.xml. It builds the engine assets that the exercise's items use
// (prefabs named as the exercise names them) and the scene's training-manager audio.
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using MojoSharp.SmartObjects;
using TellaDor;
using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.SimulatorModes;
using UnityEngine;
using Zenject;

namespace Host
{
    public static class TrainingManagerRun
    {
        static GameObject prefabs, audio;

        public static ISimulatorModes Mode { get; private set; }

        public static void Start(string configurationFile)
        {
            // The training manager's mode, or another (the Simulation mode) in which the trainee drives the exercise;
            // the configuration file may set the exercise's parameters (EXERCISE_ID, VEHICLE_TYPE...)
            var modes = new ConfiguredSimulatorModes(new ConfigurationFromFile(configurationFile));
            Mode = modes.IsTrainingManagerMode() ? modes : null;
            var exercise = Boot.LoadExercise();
            foreach (var parameter in ConfigurationFromFile.Read(configurationFile))
                if (exercise.ContainsKey(parameter.Key))
                    exercise[parameter.Key] = parameter.Value;
            Boot.Project.Resolve<IContextService>().CurrentExerciseConfiguration =
                new ExerciseConfiguration(Exercise(exercise["EXERCISE_ID"]) ?? throw new FileNotFoundException("No exercise " + exercise["EXERCISE_ID"]));
            RegisterPrefabs();
            // The scenes' training-manager audio
            audio = new GameObject("TrainingManagerAudio");
            Object.DontDestroyOnLoad(audio);
            var manager = audio.AddComponent<TrainingManagerAudioManager>();
            typeof(TrainingManagerAudioManager).GetField("audioSource", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(manager, audio.AddComponent<AudioSource>());
            Boot.Start(exercise);
        }

        // The exercise that the training manager made, or null when it made none of that id
        public static ExerciseTemplate Exercise(string id)
        {
            string file = Path.Combine(Application.dataPath, "TrainingManager", id, "Exercise.xml");
            if (!File.Exists(file)) return null;
            using (var stream = File.OpenRead(file))
                return (ExerciseTemplate)new XmlSerializer(typeof(ExerciseTemplate)).Deserialize(stream);
        }

        public static void Stop()
        {
            Mode = null;
            Object.Destroy(audio);
            Boot.Project.Resolve<IContextService>().CurrentExerciseConfiguration = null;
        }

        public class SceneInstaller : MonoInstaller
        {
            public override void InstallBindings() => Container.BindInstance(Mode);
        }

        static void RegisterPrefabs()
        {
            if (prefabs != null) return;
            prefabs = new GameObject("TrainingManagerPrefabs");
            prefabs.SetActive(false);
            Object.DontDestroyOnLoad(prefabs);
            var cone = Prefab("Cone_PF_TM", typeof(SmartAsset).FullName);
            cone.AddComponent<MultiTag>().Tags.Add(Tags.Cone);
            cone.AddComponent<ConeInteraction>();
            // its body, which stands until the machine knocks it down and stands again at each spawn
            cone.AddComponent<Rigidbody>().isKinematic = true;
            cone.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.7f, 0.4f);
            // the trigger's box, at its size: the items' helper reads the collider's size
            var trigger = Prefab("Trigger_PF_TM", typeof(SmartTrigger).FullName).AddComponent<BoxCollider>();
            trigger.isTrigger = true;
            trigger.size = new Vector3(12f, 6f, 18f);
            Prefab("InformationPanel_PF_TM", typeof(SmartAsset).FullName);
        }

        static GameObject Prefab(string name, string smartObject)
        {
            var go = new GameObject(name);
            go.transform.SetParent(prefabs.transform, false);
            go.AddComponent<TMSpecialComponents>().components = new[] { smartObject };
            // the asset step creates it over the network, and the replay records it
            go.AddComponent<UnityEngine.Networking.NetworkIdentity>();
            go.AddComponent<TellaDor.Services.Replay.ReplayIdentity>().prefabName = name;
            Resources.Register(name, go);
            return go;
        }
    }
}
