/*
 * Sets up the mobile crane for the host. The partial Vehicles class builds the crane's vehicle
 * pieces and gives its model a CraneDescriptor hierarchy of parts. Crane.Install acts only when
 * the exercise's VEHICLE_TYPE is the crane. It first runs Register, which builds one hidden,
 * persistent holder of load and download-zone templates, infraction detectors and cab screen
 * panels. It then lays out the yard's loads, zones and barrier and adds the Installer, which binds
 * the crane's config service right after the vehicle service. Starter builds the loads once the
 * vehicle is ready, and Log prints the crane's state every second.
 */
using System.Collections.Generic;
using System.Globalization;
using TellaDor.Cargo;
using TellaDor.HUD;
using TellaDor.Services;
using TellaDor.Services.Audio.Managers;
using TellaDor.Services.CraneConfiguration;
using TellaDor.Services.Infraction;
using TellaDor.Services.Telemetry;
using TellaDor.Vehicles;
using Tellador.DynamicObject.Descriptors;
using Tellador.DynamicObject.Services;
using UnityEngine;
using UnityEngine.Networking;
using VehicleDatabase;
using VehicleDynamics;
using VehicleDynamics.ComponentBasedModel;
using VehicleDynamics.Input;
using VehicleFactory;
using Zenject;

namespace Host
{
    public static partial class Vehicles
    {
        /// <summary>
        /// Install compares the exercise's VEHICLE_TYPE with this name, and it also forms the
        /// "Vehicles/&lt;name&gt;/Model" and "/Root" resource paths and the infractions filter key.
        /// </summary>
        public const string Crane = "Liebherr_LTM_1450";
        /// <summary>
        /// Listed in the crane's infractions filter below, and Register gives it the detector for
        /// loads that hit an obstacle.
        /// </summary>
        internal const InfractionId CraneCargoCollision = (InfractionId)38;

        // The mobile crane: the truck, its engine the crane's, its crane on the model (body, main beam, two telescopic
        // beams, hook) and its hook on the physics
        static MotorVehiclePieceCollection CranePieces(System.Func<string, GameObject> prefab)
        {
            // the crane's filter, which the vehicle's static info takes with the database
            Resources.Register(UserVehicleHelper.InfractionsFolder + Crane, Infractions.Filter(InfractionId.CraneOverload,
                InfractionId.CraneDragsCargo, CraneCargoCollision, InfractionId.IncorrectLoadPositionCrane, InfractionId.SharpMovementWithLoad));
            // The first callback sets up an object with truck physics and the hook's cargo
            // controller; the second fills the root with the crane's control, cycle, input, audio
            // and logging components.
            var crane = VppPieces(prefab, Crane, UserVehicleId.Liebherr_LTM_1450, go =>
            {
                TruckPhysics(go);
                go.AddComponent<HookCargoController>();
            }, root =>
            {
                root.AddComponent<ComponentsSMKVehicle>();
                root.AddComponent<UserVehicleMotor>();
                root.AddComponent<EngineCraneComponent>();
                root.AddComponent<CraneControlComponent>();
                root.AddComponent<CraneCycleComponent>();
                TruckInput(root, new CraneInput());
                root.AddComponent<CraneAudioManager>();
                var alarm = new GameObject("CraneOverloadAudioManager");
                alarm.transform.SetParent(root.transform, false);
                var overload = alarm.AddComponent<CraneOverloadAudioManager>();
                // Two overload alarm sources are set into the manager's fields by name; Log.Alarm
                // later reports the clip name of whichever one is playing.
                foreach (var (field, clip) in new[] { ("_85AudioSource", "Alarm_85"), ("_100AudioSource", "Alarm_100") })
                {
                    var source = alarm.AddComponent<AudioSource>();
                    // 8000 samples in one channel at 8000 Hz gives a clip one second long, named
                    // Alarm_85 or Alarm_100.
                    source.clip = AudioClip.Create(clip, 8000, 1, 8000, false);
                    SetField(overload, field, source);
                }
                root.AddComponent<Audio.SoundLog>();
                // Log looks up the "CraneOverloadAudioManager" child of this same root, so it
                // relies on the alarm object made above.
                root.AddComponent<Host.Crane.Log>();
            });
            crane.lightsPrefab = Lights(prefab, Crane);
            var model = Resources.Load<GameObject>("Vehicles/" + Crane + "/Model");
            var descriptor = model.AddComponent<CraneDescriptor>();
            // Body sits 3 m up and 2 m back on the model, and MainBeam sits 1 m above Body. Beam1
            // is 10 m forward of MainBeam, and Beam2 starts at Beam1's origin.
            descriptor.Body = CranePart(model.transform, "CraneBody", new Vector3(0f, 3f, -2f));
            descriptor.MainBeam = CranePart(descriptor.Body, "MainBeam", new Vector3(0f, 1f, 0f));
            var beam = CranePart(descriptor.MainBeam, "Beam1", new Vector3(0f, 0f, 10f));
            descriptor.Beams = new[] { beam, CranePart(beam, "Beam2", Vector3.zero) };
            // The hook hangs from the model itself rather than from the beams, and it carries a
            // kinematic rigidbody that serves as the cargo pivot.
            descriptor.Hook = CranePart(model.transform, "Hook", Vector3.zero);
            descriptor.CargoPivotRigidbody = descriptor.Hook.gameObject.AddComponent<Rigidbody>();
            descriptor.CargoPivotRigidbody.isKinematic = true;
            descriptor.HookWeight = 500f;
            return crane;
        }

        /// <summary>
        /// Gives back an empty child; SetParent with false keeps local values, so position is
        /// measured in the parent's space.
        /// </summary>
        static Transform CranePart(Transform parent, string name, Vector3 position)
        {
            var part = new GameObject(name).transform;
            part.SetParent(parent, false);
            part.localPosition = position;
            return part;
        }
    }

    public static class Crane
    {
        /// <summary>
        /// Register makes this holder once and keeps it across scene loads. Install, Installer and
        /// Prefab all parent objects under it, so Register must run before any of them.
        /// </summary>
        static GameObject prefabs;

        // The crane's exercise: its loads and download zones, its config service and its infractions
        public static void Install(GameObject go, SceneContext context)
        {
            // Any other or missing vehicle type leaves the scene untouched.
            if (!Boot.Project.Resolve<IContextService>().OriginalExerciseParameteres.TryGetValue("VEHICLE_TYPE", out var machine) || machine != Vehicles.Crane)
                return;
            // Must come first: the lines below read the prefabs holder that Register fills.
            Register();
            // The cab's overload alarm hears the trainee's hook, which a replay's crane does not have
            Resources.Load<GameObject>("Vehicles/" + Vehicles.Crane + "/Root").transform.Find("CraneOverloadAudioManager").gameObject.SetActive(Replay.Mode == null || !Replay.Mode.IsReplayMode());
            // The scene's infraction installer takes the crane's copy of the infractions, found by
            // the name Register gave it.
            go.GetComponent<InfractionInstaller>().infractions = prefabs.transform.Find(Infractions.Prefab).gameObject;
            context.Installers.Add(go.AddComponent<Installer>());
            var yard = new GameObject("CraneYard");
            // Each load is placed through its Graphic_PF child at a world position, while the
            // load's own object stays at the yard's origin.
            Load<ConcretePipeDescriptor>(yard, new Vector3(0f, 0f, 8f));
            Load<ContainerDescriptor>(yard, new Vector3(0f, 0f, 16f));
            Load<SteelPlateDescriptor>(yard, new Vector3(-8f, 0f, 8f));
            Load<PalletBricksDescriptor>(yard, new Vector3(-8f, 0f, 14f));
            Load<DownloadZoneDescriptor>(yard, new Vector3(0f, 0f, 16f));
            Load<DownloadZoneDescriptor>(yard, new Vector3(8.7f, 0f, -2f));
            // A barrier on the way of the dragged pipe
            var barrier = new GameObject("Barrier");
            barrier.transform.SetParent(yard.transform, false);
            barrier.transform.position = new Vector3(4f, 0.5f, 6.9f);
            // This is the same layer that the cargo collision detector's mask selects, so a load
            // that touches this barrier counts as a collision.
            barrier.layer = LayerMask.NameToLayer(Obstacles);
            barrier.AddComponent<BoxCollider>();
            // When the yard is destroyed, Starter's OnDestroy disposes the loads' scene.
            yard.AddComponent<Starter>();
        }

        const string Obstacles = "Obstacles";

        /// <summary>
        /// Makes an empty object named after the descriptor type and gives the descriptor a
        /// Graphic_PF child set at the given world place.
        /// </summary>
        static void Load<T>(GameObject yard, Vector3 place) where T : BaseCraneDynamicObjectDescriptor
        {
            var go = new GameObject(typeof(T).Name);
            go.transform.SetParent(yard.transform, false);
            var graphic = new GameObject("Graphic_PF");
            graphic.transform.SetParent(go.transform, false);
            graphic.transform.position = place;
            go.AddComponent<T>().Graphic_PF = graphic;
        }

        /// <summary>
        /// The null check makes this run once per application, and later Installs reuse the same
        /// holder. Because the holder is inactive, every template under it is inactive in the
        /// hierarchy.
        /// </summary>
        static void Register()
        {
            if (prefabs != null)
                return;
            prefabs = new GameObject("CranePrefabs");
            prefabs.SetActive(false);
            Object.DontDestroyOnLoad(prefabs);
            // The arguments are id, rigidbody mass, half size and trigger height. For the pipe,
            // the box is 2 × 1.2 × 2 m with its centre 0.6 m up, so its bottom rests on the pivot;
            // the hook trigger is centred 2 m up.
            Cargo(BaseCraneDynamicObjectDescriptor.Crane_ConcretePipe, 1, 2000f, new Vector3(1f, 0.6f, 1f), 2f);
            Cargo(BaseCraneDynamicObjectDescriptor.Crane_Container, 2, 25000f, new Vector3(1.2f, 1.3f, 3f), 2.6f);
            Cargo(BaseCraneDynamicObjectDescriptor.Crane_SteelPlate, 4, 4000f, new Vector3(1.5f, 0.05f, 3f), 1f);
            Cargo(BaseCraneDynamicObjectDescriptor.Crane_PalletBricks, 3, 1500f, new Vector3(0.6f, 0.5f, 0.6f), 1.5f);
            // Download zone: a trigger 6 m square and 2 m high, with an empty visuals list, set
            // into the descriptor's fields by name.
            var zone = Prefab(BaseCraneDynamicObjectDescriptor.Crane_DownloadZone);
            var area = zone.AddComponent<BoxCollider>();
            area.isTrigger = true;
            area.size = new Vector3(6f, 2f, 6f);
            var descriptor = zone.AddComponent<DownloadCargoZoneDescriptor>();
            Vehicles.SetField(descriptor, "_downloadZoneCollider", area);
            Vehicles.SetField(descriptor, "_visuals", new GameObject[0]);
            // The zone's frame on the ground: its tiled background and its border keep their size as the zone scales
            var frame = new GameObject("Frame");
            frame.transform.SetParent(zone.transform, false);
            // The background and the scaler both take the zone's transform as their parent, and
            // the scaler is handed the border to scale.
            var background = frame.AddComponent<DLZoneTiledBackground>();
            background.parent = zone.transform;
            background.rawImage = frame.AddComponent<UnityEngine.UI.RawImage>();
            background.tilingMaterial = new Material((Shader)null);
            var border = new GameObject("Border");
            border.transform.SetParent(frame.transform, false);
            var scaler = frame.AddComponent<DLZoneUIScaler>();
            scaler.parent = zone.transform;
            scaler.scalables = new[] { border.AddComponent<RectTransform>() };

            // The crane's infractions beside the others
            var infractions = Object.Instantiate(Resources.Load<GameObject>(Infractions.Prefab), prefabs.transform);
            // Instantiate adds "(Clone)" to the name, so the name is reset here; Install finds
            // this object by the plain prefab name.
            infractions.name = Infractions.Prefab;
            Infractions.Detector<CraneOverloadInfraction>(infractions, InfractionId.CraneOverload, Category.Security);
            Infractions.Detector<CraneDragsCargoInfraction>(infractions, InfractionId.CraneDragsCargo, Category.Security);
            // Placing a load wrongly counts as efficiency; the crane's other detectors count as
            // security.
            Infractions.Detector<IncorrectLoadPositionCraneInfraction>(infractions, InfractionId.IncorrectLoadPositionCrane, Category.Efficiency);
            Infractions.Detector<SharpMovementWithLoadInfraction>(infractions, InfractionId.SharpMovementWithLoad, Category.Security);
            // A load that meets an obstacle
            var collision = Infractions.Detector<CraneCargoCollisionInfraction>(infractions, Vehicles.CraneCargoCollision, Category.Security, true);
            // Only colliders on the Obstacles layer count. The signal must hold for 0.2 s to go
            // high and has a 1 s cooldown, slower to trigger than the gate and vehicle detectors'
            // 0.1 s.
            Vehicles.SetField(collision, "_whatIsCollisionInfraction", (LayerMask)LayerMask.GetMask(Obstacles));
            Vehicles.SetField(collision, "TimeToHigh", 0.2f);
            Vehicles.SetField(collision, "TimeToLowColdDownTime", 1f);

            // The cab's screen
            Kinds.Screen(Vehicles.Crane, screen =>
            {
                Hud.Panel<HDES_PI_SCrane_MainValues, HCOM_PI_SCrane_MainValues>(screen, "MainValues");
                Hud.Panel<HDES_PI_SCrane_QTValues, HCOM_PI_SCrane_QTValues>(screen, "QTValues");
                Hud.Panel<HDES_PI_SCrane_CraneIcon, HCOM_PI_SCrane_CraneIcon>(screen, "CraneIcon");
                Hud.Panel<HDES_PI_SCrane_Pedals, HCOM_PI_SCrane_Servos>(screen, "Servos");
                // 80 matches Log's boom angle, which it gets as the normalized angle times 80.
                screen.GetComponentInChildren<HDES_PI_SCrane_CraneIcon>(true).maxBoom = 80f;
            });
        }

        /// <summary>
        /// A template under the hidden holder, with a NetworkIdentity and marked for replay under
        /// its name.
        /// </summary>
        static GameObject Prefab(string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(prefabs.transform, false);
            go.AddComponent<NetworkIdentity>();
            Replay.MarkForReplay(name, go);
            return go;
        }

        // A load: its box, its rigidbody's mass, the trigger over it that the hook enters, its ropes and its base
        static void Cargo(string name, int id, float mass, Vector3 halfSize, float trigger)
        {
            var go = Prefab(name);
            var box = go.AddComponent<BoxCollider>();
            box.center = new Vector3(0f, halfSize.y, 0f);
            box.size = halfSize * 2f;
            var hookTrigger = new GameObject("HookTrigger");
            hookTrigger.transform.SetParent(go.transform, false);
            var triggerBox = hookTrigger.AddComponent<BoxCollider>();
            triggerBox.isTrigger = true;
            triggerBox.center = new Vector3(0f, trigger, 0f);
            // The hook trigger is 2 × 2.5 × 2 m. For the container it is centred 2.6 m up, so it
            // spans 1.35 m to 3.85 m above the load's 2.6 m high box.
            triggerBox.size = new Vector3(2f, 2.5f, 2f);
            var mesh = hookTrigger.AddComponent<MeshRenderer>();
            // White while idle; the descriptor is given green for when the hook is inside the
            // trigger.
            mesh.material = new Material((Shader)null) { color = Color.white };
            var ropes = new GameObject("Ropes");
            ropes.transform.SetParent(go.transform, false);
            ropes.SetActive(false);
            var bottom = new GameObject("Base");
            bottom.transform.SetParent(go.transform, false);
            go.AddComponent<CargoColliderRelay>();
            var descriptor = go.AddComponent<CraneCargoDescriptor>();
            var rigidbody = go.AddComponent<Rigidbody>();
            rigidbody.mass = mass;
            // Kinematic, so the load does not move under physics until something changes this.
            rigidbody.isKinematic = true;
            // Each pair is written by name into the descriptor's private field, so each name must
            // match a field of CraneCargoDescriptor.
            foreach (var (field, value) in new (string, object)[] { ("_id", id), ("_hookInTriggerColor", Color.green), ("_cargoTransform", go.transform),
                ("_cargoRigidbody", rigidbody), ("_cargoCollider", box), ("_cargoTrigger", triggerBox), ("_ropesGO", ropes), ("_hookTriggerMesh", mesh), ("_base", bottom.transform) })
                Vehicles.SetField(descriptor, field, value);
        }

        // The scene's crane configuration service with its cargo manager, started after the vehicle's
        public class Installer : MonoInstaller
        {
            /// <summary>
            /// Parents the service under prefabs, which Install ensures exists by running Register
            /// before it adds this installer.
            /// </summary>
            public override void InstallBindings()
            {
                var service = new GameObject("CraneConfigService");
                service.transform.SetParent(prefabs.transform, false);
                service.AddComponent<CraneCargoManager>();
                service.AddComponent<CraneConfigService>();
                // The object built above is the template Zenject copies, and AsSingle shares one
                // instance among all its interfaces.
                Container.BindInterfacesTo<CraneConfigService>().FromComponentInNewPrefab(service).AsSingle();
                var order = Container.ResolveId<List<System.Type>>("initializationOrder");
                // Inserts the crane service right after the vehicle service: [A, IVehicleService,
                // B] becomes [A, IVehicleService, ICraneConfigService, B]. If the vehicle service
                // is absent, IndexOf gives -1 and the crane service goes first.
                order.Insert(order.IndexOf(typeof(IVehicleService)) + 1, typeof(ICraneConfigService));
            }
        }

        // The loads' manager creates the scene's loads once the vehicle is ready, before the crane's service starts
        public class Starter : MonoBehaviour
        {
            /// <summary>
            /// Stays null until the vehicle service resolves; once it is set, Update makes no
            /// further attempts.
            /// </summary>
            DynamicObjectsManager manager;

            /// <summary>
            /// The null-conditional covers a yard destroyed before any manager was made.
            /// </summary>
            void OnDestroy() => manager?.DisposeScene();

            void Update()
            {
                var vehicles = Boot.Context?.Container.TryResolve<IVehicleService>();
                if (manager != null || vehicles == null)
                    return;
                manager = Boot.Context.Container.InstantiateComponent<DynamicObjectsManager>(new GameObject("DynamicObjectsManager"));
                // The loads are built only once the vehicle reports it is ready, and the result or
                // error goes to the log.
                vehicles.SubscribeVehicleReady(() => manager.InitializeScene(() => Debug.Log("[Crane] loads made"), error => Debug.LogError("[Crane] " + error)));
            }
        }

        // The crane's state once a second and its hook's events
        public class Log : MonoBehaviour
        {
            /// <summary>
            /// Gives the name of the first playing alarm source, or an empty string, so the log
            /// line then ends without an alarm part.
            /// </summary>
            string Alarm()
            {
                foreach (var source in transform.Find("CraneOverloadAudioManager").GetComponents<AudioSource>())
                    if (source.isPlaying)
                        return ", alarm " + source.clip.name;
                return "";
            }

            ICraneConfigService service;
            /// <summary>
            /// The last whole second logged. It starts at 0, so the first line appears once
            /// Time.time reaches 1 s.
            /// </summary>
            int second;

            void Update()
            {
                var container = Boot.Context?.Container;
                // Retried every frame until the service is ready and has a hook controller. It is
                // then cached, so the three handlers are subscribed only once.
                if (service == null)
                {
                    service = container?.TryResolve<ICraneConfigService>();
                    // the replay's crane has no hook that works
                    if (service == null || !service.IsServiceReady || service.HookCargoController == null)
                    {
                        service = null;
                        return;
                    }
                    service.HookCargoController.OnCargoHooked += cargo => Debug.Log(string.Format(CultureInfo.InvariantCulture,
                        "Crane at {0:0.0} s: hooked {1}", Time.time, cargo));
                    service.HookCargoController.OnCargoReleaseAttempt += inZone => Debug.Log(string.Format(CultureInfo.InvariantCulture,
                        "Crane at {0:0.0} s: release {1}", Time.time, inZone ? "in a download zone" : "refused: out of the download zones"));
                    service.HookCargoController.OnCargoRelease += () => Debug.Log(string.Format(CultureInfo.InvariantCulture, "Crane at {0:0.0} s: released", Time.time));
                }
                // With second at 2 and Time.time at 3.7, 3 > 2, so this frame logs, and later
                // frames skip until 4.0. A frame gap of over a second skips the seconds in
                // between.
                if (Mathf.FloorToInt(Time.time) <= second)
                    return;
                second = Mathf.FloorToInt(Time.time);
                var crane = service.CraneControlComponent;
                string cycle = "";
                var bus = container.TryResolve<IDataBusService>();
                // The cycle part is added only while a cycle id above zero is on the data bus, and
                // then it also reads the cycle's load and travel time.
                if (bus != null && bus.TryRead(DataBusKey.CraneCycleId, out var id) && (int)id.Value > 0)
                {
                    bus.TryRead(DataBusKey.CraneCycleLoad, out var load);
                    bus.TryRead(DataBusKey.CraneCycleLoadTravelTime, out var time);
                    cycle = string.Format(CultureInfo.InvariantCulture, ", cycle {0} ({1} t, {2} s)", id.Value, load.Value, time.Value);
                }
                // Slew is Body's local yaw from the CraneDescriptor under the crane's root. Boom
                // degrees are the normalized angle times 80, and loads are divided by 1000 to give
                // tonnes.
                Debug.Log(string.Format(CultureInfo.InvariantCulture,
                    "Crane at {0} s: engine {1:F0} rpm, slew {2:F0} deg, boom {3:F0} deg, length {4:F1} m, radius {5:F1} m, hook {6:F1} m, load {7:F1} t of {8:F1} t ({9:F0} %){10}{11}, cargo {12} at {13:F2} m{14}{15}",
                    second, crane.Engine.Rpm(), ((CraneControlComponent)crane).transform.root.GetComponentInChildren<CraneDescriptor>().Body.localEulerAngles.y,
                    crane.BoomAngleNormalized * 80f, crane.BoomLength, crane.LoadRadio, crane.HookHeight, crane.CurrentLoadWithHookWeight / 1000f,
                    crane.MaxLoad / 1000f, crane.CurrentLoadPercent, crane.CurrentLoadOverload ? ", overload" : "", crane.CraneLimitSwitch ? ", limit switch" : "",
                    crane.CargoID, crane.CargoHeight, cycle, Alarm()));
            }
        }
    }
}
