/*
 * Sets up an excavator exercise on a deformable terrain. Configure settles the product flag from
 * the exercise dictionary against the configuration, and On reads that flag back. Register edits
 * the loaded excavator and service prefabs once and builds a loadable truck. Install then hands
 * those statics to a scene and, when On, builds the ground, an unload zone and the helper objects,
 * so Register must run before Install. The nested behaviours do the per-frame work: SoilContacts
 * drops soil particles into a 3 by 3 cell load, BucketWork moves the bucket from the arm's joints,
 * and two logs print cargo and cycles when they change.
 */
using System.Collections.Generic;
using System.Linq;
using AGXUnity.Model;
using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.Services.DeformableTerrains;
using TellaDor.Services.Infraction;
using TellaDor.Services.SceneryService;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.ComponentBasedModel;
using Zenject;

namespace Host
{
    /// <summary>
    /// Its fields are static, so the prefabs from Register and the defaults from Configure last
    /// beyond any one scene.
    /// </summary>
    public static class DeformableSurface
    {
        /// <summary>
        /// The same string is both the configuration key and the key an exercise may carry to
        /// override it.
        /// </summary>
        public const string Flag = "Product_Has_DeformableSurface";
        static readonly string[] ProductKeys = { Flag };
        /// <summary>
        /// Values the configuration held when Configure first ran, reused later so that an exercise
        /// without the key puts that earlier value back.
        /// </summary>
        static Dictionary<string, string> defaults;
        /// <summary>
        /// Set by Register and read by Install, which runs after it.
        /// </summary>
        static GameObject servicePrefab, truck;

        /// <summary>
        /// For each product key, takes the value out of the exercise (so nothing downstream sees
        /// it) and loads it into the configuration only if it differs. For example, an exercise
        /// carrying the flag as "true" while the configuration holds "false" loads one Param, and a
        /// later exercise without the key restores the default.
        /// </summary>
        public static void Configure(Dictionary<string, string> exercise)
        {
            var configuration = Boot.Project.Resolve<IConfiguration>();
            // The snapshot is taken only on the first call, before any exercise has changed the
            // configuration.
            defaults ??= ProductKeys.ToDictionary(k => k, k => configuration.GetValue(k));
            var changed = new Dictionary<string, Param>();
            foreach (var key in ProductKeys)
            {
                string value = exercise.TryGetValue(key, out var given) ? given : defaults[key];
                exercise.Remove(key);
                // Comparing against the live value skips reloading a key that already matches.
                if (configuration.GetValue(key) != value)
                    changed[key] = new Param(key, value, Param.ParamAccesibleType.PUBLIC);
            }
            // No load happens when every key already matches.
            if (changed.Count > 0)
                configuration.LoadConfigurationParams(changed);
        }

        /// <summary>
        /// Picks a terrain-specific infractions file beside the given one: "Ex1.xml" becomes
        /// "Ex1_Terrain.xml", since ChangeExtension with null strips the extension. The original
        /// path is returned when the flag is off or that file does not exist.
        /// </summary>
        public static string ExerciseInfractions(string path)
        {
            string terrain = System.IO.Path.ChangeExtension(path, null) + "_Terrain.xml";
            return On && System.IO.File.Exists(terrain) ? terrain : path;
        }

        /// <summary>
        /// False when the key is absent as well as when it is false.
        /// </summary>
        public static bool On => SMKMonoInstaller.Configuration.TryGetValue(Flag, out bool on) && on;

        /// <summary>
        /// Edits the prefabs that Resources.Load returns for the excavator in place, so every later
        /// instance carries the shovel and the dumper descriptor.
        /// </summary>
        public static void Register(System.Func<string, GameObject> prefab)
        {
            servicePrefab = prefab("DeformableTerrainService");
            servicePrefab.AddComponent<SceneryCargoManager>();
            servicePrefab.AddComponent<DeformableTerrainAGXService>();
            Resources.Register(servicePrefab.name, servicePrefab);
            // The detectors of the unloads that the excavator's exercise on a deformable terrain scores
            var infractions = Resources.Load<GameObject>(Infractions.Prefab);
            Infractions.Detector<TurnedRightOnUnloadAGXInfraction>(infractions, InfractionId.TurnedRightOnUnloadAGX, Category.Security);
            Infractions.Detector<UnloadingCargoFromHighAGXInfraction>(infractions, InfractionId.UnloadingCargoFromHighAGX, Category.Security);
            Infractions.Detector<ClosingTruckWithLowLoadAGXInfraction>(infractions, InfractionId.ClosingTruckWithLowLoadAGX, Category.Efficiency);
            // The excavator's shovel: its bucket (ToolCargo) digs the terrain with its AGX shovel
            var bucket = Resources.Load<GameObject>("Vehicles/" + Vehicles.Excavator + "/Physics").transform.Find("FakeVehicle/Chassis/Bucket").gameObject;
            // Parented with worldPositionStays false, so it sits at the bucket's origin.
            var sand = new GameObject("SandAmount");
            sand.transform.SetParent(bucket.transform, false);
            // A single shovel entry, and its empty sandMounds array means no mound objects are
            // shown for its load.
            bucket.AddComponent<ShovelDescriptor>().shovels = new[]
            {
                new ShovelParameters { deformableTerrainShovel = bucket.AddComponent<DeformableTerrainShovel>(), SandAmountGO = sand, sandMounds = new GameObject[0] }
            };
            // Where the truck that it loads is looked for (under the bucket), and where the horn has the traffic park
            // it to be loaded: its ground is looked for under the cab, and it parks 8.5 m ahead on the machine's left
            var descriptor = bucket.AddComponent(System.Type.GetType("LoadableDumperDescriptor, Assembly-CSharp"));
            Vehicles.SetField(descriptor, "raycastBackDumperPosition", bucket.transform);
            var chassis = bucket.transform.parent;
            // A point 3 m above the chassis origin, from which the truck's ground is sought.
            var cab = new GameObject("TruckGround");
            cab.transform.SetParent(chassis, false);
            cab.transform.localPosition = new Vector3(0f, 3f, 0f);
            Vehicles.SetField(descriptor, "backBucketTransform", cab.transform);
            var left = new GameObject("TruckSide");
            // 45 degrees left of the machine's front
            left.transform.SetParent(chassis, false);
            left.transform.localRotation = Quaternion.Euler(0f, -45f, 0f);
            Vehicles.SetField(descriptor, "excavatorFrontPosition", left.transform);
            Vehicles.SetField(descriptor, "minHeightToBackSpawn", 1f);
            truck = prefab("LoadableTruck");
            truck.AddComponent<AGXUnity.RigidBody>();
            truck.AddComponent<MultiTag>();
            truck.AddComponent<UnityEngine.Networking.NetworkIdentity>();
            var body = new GameObject("TruckBody");
            body.transform.SetParent(truck.transform, false);
            // At 1.25 m up, half the 2.5 m height of the trigger that DumperBody adds, the box's
            // bottom sits at the truck's origin.
            body.transform.localPosition = new Vector3(0f, 1.25f, 0f);
            // Id 2 tells the truck's load apart from the ground unload zone, which Install builds
            // with id 1.
            DumperBody(body, 2);
            Resources.Register(truck.name, truck);
        }

        /// <summary>
        /// Needs a SceneryInstaller on go. The cycle component is toggled before the flag check, so
        /// turning the flag off also strips it from the excavator prefab.
        /// </summary>
        public static void Install(GameObject go)
        {
            go.GetComponent<SceneryInstaller>().deformableTerrainServicePrefab = servicePrefab;
            // The excavator counts its work cycles on a deformable terrain (its cycle counter follows the unloads that
            // the terrain's service tells, and asks the fake service what it cannot answer)
            Toggle<ExcavatorCycleComponent>(Resources.Load<GameObject>("Vehicles/" + Vehicles.Excavator + "/Physics"));
            // With the flag off the scene keeps only the service prefab reference.
            if (!On)
                return;
            // The terrain's ground, where the trucks park (the product's layer 21)
            var ground = new GameObject("DeformableTerrain");
            ground.AddComponent<DeformableTerrain>();
            var box = ground.AddComponent<BoxCollider>();
            // A 100 by 100 m slab 1 m thick, centred 0.5 m down so that its top face lies at y =
            // 0.
            box.center = new Vector3(0f, -0.5f, 0f);
            box.size = new Vector3(100f, 1f, 100f);
            ground.layer = GroundLayer;
            // Its soil's surface, on the scenery's ground terrain layer (what the dozer's blade drags on)
            var surface = new GameObject("GroundTerrain") { layer = LayerMask.NameToLayer("P_GroundTerrain") };
            surface.transform.SetParent(ground.transform, false);
            var top = surface.AddComponent<BoxCollider>();
            // A 1 cm slab centred 5 mm down, so its top also lies at y = 0, level with the ground
            // box.
            top.center = new Vector3(0f, -0.005f, 0f);
            top.size = new Vector3(100f, 0.01f, 100f);
            var zone = new GameObject("UnloadZone");
            // 8 m ahead of the origin and 1.25 m up, so its 2.5 m trigger spans y = 0 to 2.5 on
            // the ground.
            zone.transform.position = new Vector3(0f, 1.25f, 8f);
            DumperBody(zone, 1);
            // The truck that the horn has the traffic park by the machine, to be loaded (the exercise's LOADABLE_VEHICLE)
            var trucks = go.GetComponent<SceneryInstaller>().scenesDataSetting.Setting[new ScenesDataKey(SceneryParams.TScenery.DEFAULT)].TrafficSetting.LoadableVehicle;
            // A default truck is added only when no loadable vehicle is listed, so configured
            // trucks are kept.
            if (trucks.Count == 0)
                trucks.Add(new TrafficSetting.LoadableVehicleSetting { LoadableVehicleName = "TRUCK", LoadableVehicleGO = truck });
            // These objects find their services lazily in Update, so creating them before the
            // services are ready is fine.
            new GameObject("ExcavatorBucketWork").AddComponent<BucketWork>();
            new GameObject("CargoLog").AddComponent<CargoLog>();
            new GameObject("ShovelCycleLog").AddComponent<ShovelCycleLog>();
        }

        /// <summary>
        /// TruckLayer marks every load zone built by DumperBody, and GroundLayer marks the
        /// terrain's ground box.
        /// </summary>
        public const int TruckLayer = 19, GroundLayer = 21;

        /// <summary>
        /// Idempotent: adds T when On and absent, removes it when off and present, and otherwise
        /// leaves the piece alone. DestroyImmediate removes it at once rather than at frame end.
        /// </summary>
        static void Toggle<T>(GameObject piece) where T : Component
        {
            var component = piece.GetComponent<T>();
            if (On && component == null)
                piece.AddComponent<T>();
            else if (!On && component != null)
                Object.DestroyImmediate(component);
        }

        /// <summary>
        /// Turns a GameObject into a load container. With 25 per particle and 180 particles per
        /// cell over the 3 by 3 cells that SoilContacts fills, a full load is 9 × 180 × 25 = 40500,
        /// the same figure given as maxCargo.
        /// </summary>
        static void DumperBody(GameObject zone, int id)
        {
            var load = zone.AddComponent<BucketManager>();
            Vehicles.SetField(load, "particleMass", 25f);
            Vehicles.SetField(load, "maxParticlesPerCell", 180);
            zone.AddComponent<AGXParticlesDetector>();
            var container = zone.AddComponent<UnloadZoneContainer>();
            container.id = id;
            Vehicles.SetField(container, "maxCargo", 40500f);
            zone.AddComponent<MultiTag>().Tags.Add(Tags.StaticAGXProp);
            // the trucks' layer, which the unload detectors' rays look for
            zone.layer = TruckLayer;
            var body = zone.AddComponent<BoxCollider>();
            body.isTrigger = true;
            // A 4 by 2.5 by 6 m trigger, which SoilContacts splits into 3 by 3 columns over x and
            // z.
            body.size = new Vector3(4f, 2.5f, 6f);
            zone.AddComponent<SoilContacts>();
        }

        /// <summary>
        /// Each particle entering the trigger is turned into one unit of load in a cell, and the
        /// particle object is then destroyed.
        /// </summary>
        public class SoilContacts : MonoBehaviour
        {
            void OnTriggerEnter(Collider other)
            {
                // Only colliders whose name starts with "Particle" count, so other colliders pass
                // through untouched.
                if (!other.name.StartsWith("Particle"))
                    return;
                var load = GetComponent<BucketManager>();
                // The cells are created lazily, on the first particle.
                if (!load.BucketCellsInstantiated)
                    load.InitBucket();
                var box = GetComponent<BoxCollider>().bounds;
                // Maps the position onto a column from 0 to 2 across the world bounds. With min.x
                // = -2 and size 4, x = 0.9 gives 2.9 / 4 × 3 = 2.175, so 2. The far edge x = 2
                // gives 3, which the clamp brings back to 2.
                int x = Mathf.Clamp((int)((other.transform.position.x - box.min.x) / box.size.x * 3f), 0, 2);
                int z = Mathf.Clamp((int)((other.transform.position.z - box.min.z) / box.size.z * 3f), 0, 2);
                // Cells are row-major, with z picking the row: cell (x 1, z 2) is index 7.
                if (load.bucketCells[z * 3 + x].fillingPercent >= 100f)
                {
                    // Reroutes to the least-filled cell, taking the first in array order on ties.
                    // Index 5 gives x = 2 and z = 1. This still happens when every cell is full.
                    int emptiest = System.Array.IndexOf(load.bucketCells, load.bucketCells.OrderBy(c => c.fillingPercent).First());
                    x = emptiest % 3;
                    z = emptiest / 3;
                }
                load.AddParticle(x, z);
                Destroy(other.gameObject);
            }
        }

        /// <summary>
        /// Moves the main vehicle's bucket each frame from the arm's swing and two cylinder angles,
        /// after a one-time Find wires the emptying parts onto it.
        /// </summary>
        public class BucketWork : MonoBehaviour
        {
            Transform bucket;
            /// <summary>
            /// The bucket's local position at Find time, which is rotated by the swing each frame.
            /// </summary>
            Vector3 rest;
            IExcavatorAGX arm;
            AGXUnity.Constraint cylinder, boom;

            void Update()
            {
                // Find is retried each frame until the vehicle service is ready.
                if (bucket == null && !Find())
                    return;
                float swing = arm.SwingValue;
                // The rest position is rotated by the negated swing, and the bucket is raised by
                // the boom angle over 1.8, clamped, times 6 m. A boom angle of 0.9 lifts it 3 m,
                // and 1.8 or more lifts it the full 6 m.
                bucket.localPosition = Quaternion.Euler(0f, -swing, 0f) * rest + Vector3.up * Mathf.Clamp01(boom.GetCurrentAngle() / 1.8f) * 6f;
                // The pitch is the bucket cylinder angle over 1.4, clamped, times 100 degrees: 0.7
                // gives 50 degrees, and negative angles give 0.
                bucket.localRotation = Quaternion.Euler(Mathf.Clamp01(cylinder.GetCurrentAngle() / 1.4f) * 100f, -swing, 0f);
            }

            bool Find()
            {
                // Boot.Context can be null before the boot finishes, which counts as not ready.
                var container = Boot.Context != null ? Boot.Context.Container : null;
                var vehicles = container?.TryResolve<IVehicleService>();
                if (vehicles == null || !vehicles.IsServiceReady || vehicles.MainVehicle == null)
                    return false;
                var shovel = vehicles.MainVehicle.GetComponentInVehicle<ShovelDescriptor>();
                arm = vehicles.MainVehicle.GetComponentInVehicle<IExcavatorAGX>();
                // the excavator's bucket (a backhoe's shovels are on its physics, without the bucket's load)
                if (shovel == null || arm == null || shovel.GetComponent<BucketManager>() == null)
                {
                    // Disabled, Update stops, and nothing here turns it back on, so Find is not
                    // retried on such a vehicle.
                    enabled = false;
                    return false;
                }
                // Searches inactive joints as well. Both cylinders must exist under the arm's
                // parent, since First throws when none matches.
                var joints = ((Component)arm).transform.parent.GetComponentsInChildren<AGXUnity.Constraint>(true);
                cylinder = joints.First(c => c.name == "BucketCylinder");
                boom = joints.First(c => c.name == "BoomCylinder");
                bucket = shovel.transform;
                rest = bucket.localPosition;
                var load = bucket.GetComponent<BucketManager>();
                var lip = new GameObject("Lip");
                lip.transform.SetParent(bucket, false);
                // 0.8 m forward of the bucket's origin.
                lip.transform.localPosition = new Vector3(0f, 0f, 0.8f);
                var generator = lip.AddComponent<EmptyingParticleGenerator>();
                // The copy clones the lip's generator too, so it is removed from the copy, which
                // keeps the only generator on the lip. Destroy takes effect at the end of the
                // frame.
                var exit = Instantiate(lip, bucket);
                exit.name = "Exit";
                Destroy(exit.GetComponent<EmptyingParticleGenerator>());
                exit.AddComponent<BoxCollider>().isTrigger = true;
                // The exit trigger and the bucket base below share the same load manager, which
                // ties the particles leaving the lip to the bucket's load.
                Vehicles.SetField(exit.AddComponent<BuckektAreaExit>(), "bucketManager", load);
                bucket.gameObject.AddComponent<AGXUnity.Collide.Box>();
                var floor = bucket.gameObject.AddComponent<BucketBase>();
                Vehicles.SetField(floor, "bucketManager", load);
                Vehicles.SetField(floor, "emptyingParticleGenerator", generator);
                return true;
            }
        }

        /// <summary>
        /// Logs the truck number, its unloads and the bucket subcycles once each time that triple
        /// changes, and only after the orchestrator is ready and a truck number above zero is
        /// reported.
        /// </summary>
        public class ShovelCycleLog : MonoBehaviour
        {
            string last;

            void Update()
            {
                // The ?. together with != true treats a missing orchestrator the same as one that
                // is not ready.
                if (Boot.Context == null || Boot.Context.Container.TryResolve<IOrchestrator>()?.OrchestratorReady != true)
                    return;
                var telemetry = Boot.Context.Container.TryResolve<TellaDor.Services.Telemetry.ITelemetryService>();
                if (telemetry == null || !telemetry.TryGetValue(TellaDor.Services.Telemetry.TelemetryId.TruckNum, out float truck) || truck <= 0f)
                    return;
                // A failed lookup leaves the value at 0.
                telemetry.TryGetValue(TellaDor.Services.Telemetry.TelemetryId.TruckUnloads, out float unloads);
                telemetry.TryGetValue(TellaDor.Services.Telemetry.TelemetryId.TotalSubcyclesCounter, out float subcycles);
                telemetry.TryGetValue(TellaDor.Services.Telemetry.TelemetryId.CargosMoved, out float moved);
                // The moved cargo is left out of the compared state, so a change in it alone
                // produces no log line.
                string state = string.Format(System.Globalization.CultureInfo.InvariantCulture,
                    "truck {0}, {1} unloads, {2} bucket subcycles", truck, unloads, subcycles);
                if (state == last)
                    return;
                last = state;
                Debug.Log(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Shovel cycle at {0:0.0} s: {1}, {2} kg moved", Time.time, state, moved));
            }
        }

        /// <summary>
        /// Subscribes once to the cargo manager, and to the traffic service when it has that type,
        /// then sums unloads and logs a summary after they pause.
        /// </summary>
        public class CargoLog : MonoBehaviour
        {
            ISceneryCargoManager manager;
            UnloadZoneContainer zone;
            float unloaded, last;

            void Update()
            {
                // The manager is set right after the service is ready, so the handlers are
                // attached only once.
                if (manager == null)
                {
                    var service = Boot.Context?.Container.TryResolve<IDeformableTerrainsOperationsService>();
                    if (service == null || !service.IsServiceReady)
                        return;
                    manager = service.GetSceneryCargoManager();
                    if (Boot.Context.Container.TryResolve<ITrafficService>() is AlgoryxTrafficService traffic)
                        traffic.OnSpawnDumper += () => Debug.Log(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                            "Cargo at {0:0.0} s: the traffic parks a truck by the machine to be loaded", Time.time));
                    // Each unload adds its cargo and remembers its container and time, which the
                    // summary reads.
                    manager.OnUnloaded += (cargo, container) => { unloaded += cargo; zone = container; last = Time.time; };
                }
                // Waits for 0.5 s without unloads: unloads at 10.0 and 10.3 s are summed into one
                // line, logged on the first frame at or after 10.8 s.
                if (unloaded <= 0f || Time.time - last < 0.5f)
                    return;
                Debug.Log(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                    "Cargo at {0:0.0} s: {1:0} kg unloaded in zone {2} (id {3}), {4:0} % full; {5:0} kg unloaded in the zones",
                    Time.time, unloaded, zone.name, zone.id, zone.GetCargoRatio * 100f, manager.CargoUnloaded));
                // Only the sum is reset, so a later unload sets zone and time afresh.
                unloaded = 0f;
            }
        }
    }
}
