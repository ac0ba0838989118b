/*
 * Puts audio managers and their audio sources on the machines' root prefabs. Register loads each
 * root through Root, which also adds a single sound log. Each manager goes either on the root
 * itself or, through Part, on a child named after the manager's type. Source then looks that child
 * up by name, so Part must run before the Source calls that name it. The dumper's brake manager is
 * only created later, by Loaded.
 */
using TellaDor.Services.Audio.Managers;
using UnityEngine;
using VehicleDynamics.Breakdown;
using VehicleDynamics.Input;

namespace Host
{
    public static class AudioManagers
    {
        const string Managers = "TellaDor.Services.Audio.Managers.";

        public static void Register()
        {
            var dumper = Root(Vehicles.Machine);
            dumper.AddComponent<HornAudioManager>();
            var brakes = new GameObject(nameof(DumperBrakesAudioManager));
            brakes.transform.SetParent(dumper.transform, false);
            brakes.AddComponent<Loaded>();
            // Gives the brakes child the source that Loaded later hands to the brake manager as
            // its service brake audio.
            Source(dumper, brakes.name, "Brakes", false);
            var warning = Part<WarningDumperAudioManager>(dumper);
            // The literal must equal the child's name, which Part took from the type's name;
            // otherwise Find returns null and this line throws.
            warning.audioSourceIntermittent = Source(dumper, "WarningDumperAudioManager", "Warning_Intermittent", true);
            warning.audioSourceContinuous = Source(dumper, "WarningDumperAudioManager", "Warning_Continuous", true);
            Part<WindAudioManager>(dumper);
            Part<WipersAudioManager>(dumper);

            var excavator = Root(Vehicles.Excavator);
            excavator.AddComponent<ExcavatorShovelAudioManager>();
            excavator.AddComponent<ExcavatorRollingAudioManager>();
            Root(Vehicles.Dozer).AddComponent<BulldozerRollingAudioManager>();
            foreach (var loader in new[] { Vehicles.WheelLoader, Vehicles.SkidSteer, Vehicles.Backhoe })
                Root(loader).AddComponent(typeof(BaseAudioManager).Assembly.GetType(Managers + "WheelLoaderShovelAudioManager"));
            // Root loads the same backhoe prefab again, so it keeps the shovel manager from the
            // loop and gains this one, while GetOrAddComponent keeps its sound log single.
            Root(Vehicles.Backhoe).AddComponent<WheelLoaderHydraulicRotationAudioManager>();
            // The mining truck's box on its VPP dumper control
            Root(Vehicles.MiningTruck).AddComponent(typeof(BaseAudioManager).Assembly.GetType(Managers + "DumperBucketAudioManager"));

            // The truck's error panel, and the instructor's button that empties its fuel tank
            var truck = Root(Vehicles.Truck);
            truck.AddComponent<ErrorPanelAudioManager>();
            // and its brake assistant's warnings
            var assistant = Part<BrakeAssistantAudioManager>(truck);
            assistant.audioSourceOrange = Source(truck, nameof(BrakeAssistantAudioManager), "BrakeAssistant_Orange", true);
            assistant.audioSourceRed = Source(truck, nameof(BrakeAssistantAudioManager), "BrakeAssistant_Red", true);
            truck.GetComponent<BaseBreakdownController>().breakdowns.Add(new NoFuel());
            // Maps the instructor's no-fuel action to the NoFuel id of the breakdown added just
            // above.
            Vehicles.AddInputModules(truck, new BreakdownInput { breakdowns = new System.Collections.Generic.List<BaseInputModule.InputToValue> {
                new BaseInputModule.InputToValue { actionId = RewiredActions.Breakdown_No_Fuel, value = (int)Id.NoFuel } } });
        }

        // The machine's root piece, with the log of the sounds on the machine
        static GameObject Root(string machine)
        {
            var root = Resources.Load<GameObject>("Vehicles/" + machine + "/Root");
            root.GetOrAddComponent<Audio.SoundLog>();
            return root;
        }

        public class Loaded : MonoBehaviour
        {
            void Update()
            {
                var container = Boot.Context != null ? Boot.Context.Container : null;
                // Returns on every frame until a context exists and its orchestrator reports
                // ready; the null checks cover a missing context, container or orchestrator.
                if (container?.TryResolve<IOrchestrator>()?.OrchestratorReady != true)
                    return;
                // Destroy only takes effect after this frame, so the manager below is still
                // created, once, and this Update never runs again.
                Destroy(this);
                container.InstantiateComponent<DumperBrakesAudioManager>(gameObject).serviceBrakeAudio = GetComponent<AudioSource>();
            }
        }

        // A manager that places itself on the machine's model: on a game object of its own under the root
        static T Part<T>(GameObject root) where T : BaseAudioManager
        {
            var go = new GameObject(typeof(T).Name);
            go.transform.SetParent(root.transform, false);
            return go.AddComponent<T>();
        }

        // An audio source of the manager's game object, with a blank clip of one second
        static AudioSource Source(GameObject root, string manager, string clip, bool loop)
        {
            var source = root.transform.Find(manager).gameObject.AddComponent<AudioSource>();
            // 8000 samples of one channel at 8000 Hz make one second, not streamed.
            source.clip = AudioClip.Create(clip, 8000, 1, 8000, false);
            source.loop = loop;
            source.enabled = false;
            return source;
        }
    }
}
