using System.Linq;
using System.Reflection;
using AGXUnity;
using TellaDor.Services;
using TellaDor.Services.Audio.Managers;
using TellaDor.Services.Infraction;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Input;
using Zenject;

namespace Host
{
    /// <summary>
    /// The cargo of the machines' tools, as their prefabs hold it, built in code: the CAT 374 excavator's and the CAT 982
    /// XE loader's buckets (an AGX body with its load, BucketManager, and its cargo container, VehicleCargoContainer,
    /// and the contact of the bucket with the ground), the excavator's cargo on the terrains
    /// (DeformableTerrainsCargoManager) with its load buttons (DumperLoadInput: Cargo_Weight0..100 set the bucket's load,
    /// as the bucket areas would fill it digging), the shovels' sounds (ContactSandAudioManager on the excavator;
    /// AGXWheelLoaderShovelAudioManager, added to the loader once it is spawned) and the excavator's detectors
    /// of the infractions prefab.
    /// </summary>
    public static class Cargo
    {
        /// <summary>The bucket's place on the excavator: at rest, 3 m up and 8 m ahead of the machine.</summary>
        public static readonly Vector3 BucketAtRest = new Vector3(0f, 3f, 8f);

        public static void Register()
        {
            var excavator = Piece(Vehicles.Excavator, "Excavator");
            excavator.AddComponent<DeformableTerrainsCargoManager>();
            Bucket(excavator, BucketAtRest).AddComponent<AGXCollisionWithTerrain>();
            var input = Resources.Load<GameObject>("Vehicles/" + Vehicles.Excavator + "/Root").GetComponent<ConfigurableInput>();
            var modules = (BaseInputModule[])typeof(ConfigurableInput).GetField("inputModules", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(input);
            Vehicles.SetField(input, "inputModules", modules.Append(new DumperLoadInput()).ToArray());
            Resources.Load<GameObject>("Vehicles/" + Vehicles.Excavator + "/Root").AddComponent<ContactSandAudioManager>();
            Bucket(Piece(Vehicles.WheelLoader, "WheelLoader"), new Vector3(0f, 0.5f, 5f)).AddComponent<AGXCollisionWithHeightField>();

            var infractions = Resources.Load<GameObject>(Infractions.Prefab);
            Infractions.Detector<BadCabPositioningDuringOperationAGXInfraction>(infractions, InfractionId.BadCabPositioningDuringOperation, Category.Security);
            Infractions.Detector<ExcavatorUnloadingFromTooHigh>(infractions, InfractionId.ExcavatorUnloadingFromTooHigh, Category.Security);
        }

        static GameObject Piece(string machine, string name) =>
            Resources.Load<GameObject>("Vehicles/" + machine + "/Physics").transform.Find(name).gameObject;

        static GameObject Bucket(GameObject machine, Vector3 place)
        {
            var bucket = new GameObject("Bucket");
            bucket.transform.SetParent(machine.transform, false);
            bucket.transform.localPosition = place;
            bucket.AddComponent<RigidBody>();
            bucket.AddComponent<BucketManager>();
            // As much as the bucket's load holds: 9 cells of 50 particles of 100 kg
            Vehicles.SetField(bucket.AddComponent<VehicleCargoContainer>(), "maxCargo", 45000f);
            return bucket;
        }

        /// <summary>The scene's part: the loader's shovel sound, added to the loader once it is spawned.</summary>
        public static void Install()
        {
            new GameObject("ShovelSounds").AddComponent<ShovelSounds>();
        }

        /// <summary>Adds the loader's shovel sound (its audio source of the shovel on the floor) once the loader is ready.</summary>
        public class ShovelSounds : MonoBehaviour
        {
            void Update()
            {
                var container = Boot.Context != null ? Boot.Context.Container : null;
                var vehicles = container?.TryResolve<IVehicleService>();
                if (vehicles == null || !vehicles.IsServiceReady || container.TryResolve<IOrchestrator>()?.OrchestratorReady != true)
                    return;
                enabled = false;
                if (vehicles.MainVehicle.GetComponentInVehicle<IWheelLoaderAGX>() == null)
                    return;
                var go = new GameObject("WheelLoaderShovelAudio");
                var source = go.AddComponent<AudioSource>();
                source.clip = new AudioClip { name = "Shovel_Floor" };
                var manager = container.InstantiateComponent<AGXWheelLoaderShovelAudioManager>(go);
                manager.shovelWithFloorAudio = source;
                Debug.Log("Shovel sound " + manager.GetType().Name + " on the machine's model " + vehicles.MainVehicle.Model3D.name);
            }
        }
    }
}
