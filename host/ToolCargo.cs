/*
 * Changes, in place, machine prefabs loaded from Resources. The excavator's physics gets a terrain
 * cargo manager and a chassis bucket with particle mass and capacity, and its root gets a load
 * input and sand-contact audio. The wheel loader gets a cargo container, height-field collision on
 * its bucket, and one set of sand mounds shared by its load handler and shovel. Register also adds
 * two excavator infraction detectors and the filter that picks them. Install starts ShovelSounds,
 * which waits for a ready scene and adds shovel audio once.
 */
using TellaDor.Services;
using TellaDor.Services.Audio.Managers;
using TellaDor.Services.Infraction;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Input;
using Zenject;

namespace Host
{
    public static class ToolCargo
    {
        /// <summary>
        /// This is in the chassis' local space: 3 m along y and 8 m along z.
        /// </summary>
        public static readonly Vector3 BucketAtRest = new Vector3(0f, 3f, 8f);

        public static void Register()
        {
            var excavator = Resources.Load<GameObject>("Vehicles/" + Vehicles.Excavator + "/Physics");
            excavator.AddComponent<DeformableTerrainsCargoManager>();
            // Bucket returns the chassis, not the new bucket, so the terrain collision goes on the
            // chassis.
            Bucket(excavator, BucketAtRest).AddComponent<AGXCollisionWithTerrain>();
            var root = Resources.Load<GameObject>("Vehicles/" + Vehicles.Excavator + "/Root");
            Vehicles.AddInputModules(root, new DumperLoadInput());
            root.AddComponent<ContactSandAudioManager>();
            // The wheel loader's bucket (Vehicles.Bucket): its cargo container beside its load, its body's contact with the ground
            var loader = Resources.Load<GameObject>("Vehicles/" + Vehicles.WheelLoader + "/Physics").transform;
            // At 45000, this is four times the excavator bucket's 11250.
            Vehicles.SetField(loader.Find("WheelLoader").gameObject.AddComponent<VehicleCargoContainer>(), "maxCargo", 45000f);
            loader.Find("FakeVehicle/Bucket").gameObject.AddComponent<AGXCollisionWithHeightField>();
            // and its sand mounds and shovel, by which the replay records the bucket's load and shows its mound
            var mounds = Vehicles.SandMounds(loader.Find("FakeVehicle/Bucket"), 7);
            loader.gameObject.AddComponent<LoadHandler>().sandMounds = mounds;
            loader.gameObject.AddComponent<ShovelDescriptor>().shovels = new[] { new ShovelParameters { sandMounds = mounds } };

            var infractions = Resources.Load<GameObject>(Infractions.Prefab);
            Infractions.Detector<BadCabPositioningDuringOperationAGXInfraction>(infractions, InfractionId.BadCabPositioningDuringOperation, Category.Security);
            Infractions.Detector<ExcavatorUnloadingFromTooHigh>(infractions, InfractionId.ExcavatorUnloadingFromTooHigh, Category.Security);
            // In free practice the excavator's filter chooses its detectors
            Resources.Register(VehicleDatabase.UserVehicleHelper.InfractionsFolder + Vehicles.Excavator,
                Infractions.Filter(InfractionId.BadCabPositioningDuringOperation, InfractionId.ExcavatorUnloadingFromTooHigh));
        }

        /// <summary>
        /// The physics prefab must contain FakeVehicle/Chassis, because Find's result is used at
        /// once.
        /// </summary>
        static GameObject Bucket(GameObject physics, Vector3 place)
        {
            var chassis = physics.transform.Find("FakeVehicle/Chassis").gameObject;
            var bucket = new GameObject("Bucket");
            bucket.transform.SetParent(chassis.transform, false);
            bucket.transform.localPosition = place;
            // A bucket of some 7 m3 of earth: 9 cells of 50 particles of 25 kg, 11.25 t in all
            Vehicles.SetField(bucket.AddComponent<BucketManager>(), "particleMass", 25f);
            Vehicles.SetField(bucket.AddComponent<VehicleCargoContainer>(), "maxCargo", 11250f);
            return chassis;
        }

        public static void Install()
        {
            new GameObject("ShovelSounds").AddComponent<ShovelSounds>();
        }

        public class ShovelSounds : MonoBehaviour
        {
            void Update()
            {
                var container = Boot.Context != null ? Boot.Context.Container : null;
                var vehicles = container?.TryResolve<IVehicleService>();
                if (vehicles == null || !vehicles.IsServiceReady || container.TryResolve<IOrchestrator>()?.OrchestratorReady != true)
                    return;
                // The component is disabled before the collision check, so the check and the audio
                // setup run at most once, even on a machine without height-field collision.
                enabled = false;
                if (vehicles.MainVehicle.GetComponentInVehicle<AGXCollisionWithHeightField>() == null)
                    return;
                var go = new GameObject("WheelLoaderShovelAudio");
                var source = go.AddComponent<AudioSource>();
                source.clip = new AudioClip { name = "Shovel_Floor" };
                // The Zenject container adds the manager to go and injects it, and the source is
                // assigned afterwards.
                var manager = container.InstantiateComponent<AGXWheelLoaderShovelAudioManager>(go);
                manager.shovelWithFloorAudio = source;
                Debug.Log("Shovel sound " + manager.GetType().Name + " on the machine's model " + vehicles.MainVehicle.Model3D.name);
            }
        }
    }
}
