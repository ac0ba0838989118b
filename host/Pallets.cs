/*
 * Builds the forklift exercise's pallet yard and logs the pallets while it runs. Install first
 * makes the pallet prefab and the forklift's tines through Register, once per process. For a
 * forklift exercise it then lays out a floor, two loading areas and the pallet places, adds extra
 * loads or a post depending on the exercise number, and ends with Starter. Carriage drives the
 * tines each physics step from the forklift's lift value. Starter waits for the scene's services,
 * then brings up the dynamic objects manager and the cargo module and logs the yard's state, once
 * a second at most, when it changes.
 */
using System.Globalization;
using System.Linq;
using AGXUnity;
using AGXUnity.Collide;
using AGXUnity.Utils;
using TellaDor.Cargo;
using TellaDor.Services;
using Tellador.DynamicObject.AGX;
using Tellador.DynamicObject.Descriptors;
using Tellador.DynamicObject.Services;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using VehicleDynamics;
using VehicleDynamics.AGX;
using Zenject;

namespace Host
{
    public static class Pallets
    {
        /// <summary>
        /// A y of 0.07 is the pallet box's half height, so a pallet at a place stands with its
        /// bottom on the floor top at 0.
        /// </summary>
        public static readonly Vector3[] Places = { new Vector3(0f, 0.07f, 5.5f), new Vector3(4f, 0.07f, 6f) };
        public static readonly Vector3 AreaA = new Vector3(0f, 0f, 5.5f), AreaB = new Vector3(0f, 0f, 11.5f);
        const float FloorTop = 0f;
        static GameObject prefabs;

        public static void Install(GameObject go, SceneContext context)
        {
            Register();
            // A replay creates again the pallets that the forklift's session recorded, which take the scene's objects service
            bool forklift = Boot.Project.Resolve<IContextService>().OriginalExerciseParameteres.TryGetValue("VEHICLE_TYPE", out var machine) && machine == Vehicles.Forklift;
            // A replay gets the scene objects service even when its machine is not the forklift,
            // but only a forklift exercise goes on to build the yard.
            if (forklift || Replay.Mode != null)
                context.Installers.Add(go.AddComponent<Installer>());
            if (!forklift)
                return;
            var yard = new GameObject("PalletYard");
            // The centre is 0.5 below FloorTop and the half height is 0.5, so the floor spans y -1
            // to 0 with its top at FloorTop; it covers 40 m by 40 m around z 8.
            var floor = Box(yard, "Floor", new Vector3(0f, FloorTop - 0.5f, 8f), new Vector3(20f, 0.5f, 20f), false);
            floor.AddComponent<MultiTag>().Tags.Add(Tags.Ground);
            floor.GetComponent<AGXUnity.RigidBody>().MotionControl = agx.RigidBody.MotionControl.STATIC;
            Area(yard, "A", AreaA);
            Area(yard, "B", AreaB);
            for (int i = 0; i < Places.Length; i++)
            {
                var place = new GameObject("Pallet " + (i + 1));
                place.transform.SetParent(yard.transform, false);
                place.transform.localPosition = Places[i];
                var descriptor = place.AddComponent<PalletEmptyDescriptor>();
                descriptor.CargoNotificationMode = CargoMovedNotificationMode.DISTANCE_MODE;
                var icon = new GameObject("Icon");
                icon.transform.SetParent(place.transform, false);
                Vehicles.SetField(descriptor, "image", icon.AddComponent<Image>());
            }
            // The exercise of the product's loads (its number 2): a row of the other pallets' descriptors, a cone and a post,
            // each made from its prefab, a Euro pallet under the load's name
            if (Boot.Project.Resolve<IContextService>().OriginalExerciseParameteres.TryGetValue("EXERCISE_ID", out var number) && number == "2")
                for (int i = 0; i < Loads.Length; i++)
                {
                    // The loads stand 1 m apart in a row at z 16: load i is at x -7 + i, so the 16
                    // types run from x -7 to x 8.
                    var place = new GameObject("Load " + (i + 1));
                    place.transform.SetParent(yard.transform, false);
                    place.transform.localPosition = new Vector3(-7f + i, 0.07f, 16f);
                    // The cast requires each type in Loads to derive from
                    // BaseDynamicObjectDescriptor.
                    var load = (BaseDynamicObjectDescriptor)place.AddComponent(Loads[i]);
                    Vehicles.SetField(load, "image", new GameObject("Icon").AddComponent<Image>());
                    // A load whose prefab is not found gets a copy of the Euro pallet, made under
                    // the inactive prefabs root and renamed to the load's prefab name, with its
                    // replay identity renamed to match.
                    if (Resources.Load<GameObject>(load.PrefabName) == null)
                    {
                        var prefab = Object.Instantiate(Resources.Load<GameObject>(BaseDynamicObjectDescriptor.PALLETAGX_NAME), prefabs.transform);
                        prefab.name = load.PrefabName;
                        prefab.GetComponent<TellaDor.Services.Replay.ReplayIdentity>().prefabName = prefab.name;
                        // A load that is not a pallet loses the pallet set and its packages body,
                        // keeping only the pallet's box.
                        if (!(load is BasePalletDescriptor))
                        {
                            Object.DestroyImmediate(prefab.GetComponent<PalletSet>());
                            Object.DestroyImmediate(prefab.transform.Find("Packages").gameObject);
                        }
                        Resources.Register(load.PrefabName, prefab);
                    }
                }
            // The exercise of the post: a post (a static prop) in the way from area A to area B
            if (number == PostExercise)
                Contacts.Cone("Post", Post, Tags.StaticAGXProp);
            // Starter sits on the yard, so it is destroyed with the yard, and its OnDestroy then
            // ends the manager and the module.
            yard.AddComponent<Starter>();
        }

        public const string PostExercise = "3";
        public static readonly Vector3 Post = new Vector3(0f, 0.5f, 9.5f);

        static readonly System.Type[] Loads =
        {
            typeof(Pallet8PackagesDescriptor), typeof(PalletBarrelsHeavyDescriptor), typeof(PalletBarrelsNormalDescriptor),
            typeof(PalletBottlesWrappedDescriptor), typeof(PalletBoxBottlesDescriptor),
            typeof(PalletPackagesMergedHeavyDescriptor), typeof(PalletPackagesMergedHeavyWrappedDescriptor),
            typeof(PalletPackagesMergedNormalDescriptor), typeof(PalletPackagesMergedNormalWrappedDescriptor),
            typeof(PalletReelDescriptor), typeof(PalletTallPackagesDescriptor), typeof(PalletTallPackagesWrappedDescriptor),
            typeof(PalletTubesDescriptor), typeof(PalletWaterBottlesWrappedDescriptor), typeof(ConeDescriptor), typeof(PostDescriptor),
        };

        static void Register()
        {
            // prefabs doubles as a once-only guard: the root and everything under it are made on
            // the first call only.
            if (prefabs != null)
                return;
            prefabs = new GameObject("PalletPrefabs");
            // The root is inactive, so the prefabs under it and the load copies made there never
            // run in the scene; DontDestroyOnLoad keeps them across scene loads.
            prefabs.SetActive(false);
            Object.DontDestroyOnLoad(prefabs);
            // A Euro pallet: 1.2 m by 0.8 m, 0.14 m high, 25 kg
            var pallet = Box(prefabs, BaseDynamicObjectDescriptor.PALLETAGX_NAME, Vector3.zero, new Vector3(0.4f, 0.07f, 0.6f), false);
            pallet.GetComponent<AGXUnity.RigidBody>().MassProperties.Mass.UserValue = 25f;
            pallet.AddComponent<NetworkIdentity>();
            pallet.AddComponent<TellaDor.Services.Replay.ReplayIdentity>().prefabName = pallet.name;
            pallet.AddComponent<MultiTag>().Tags.Add(Tags.Box);
            pallet.AddComponent<MergeSplitProperties>();
            pallet.AddComponent<TransformSync>();
            pallet.AddComponent<PhysicsOperationBehaviour>();
            // Its packages: a body of their own on it that hears the props it runs into (CargoCollisionListenerAGX), the
            // pallet's own box left out
            var packages = Box(pallet, "Packages", new Vector3(0f, 0.27f, 0f), new Vector3(0.35f, 0.2f, 0.55f), false);
            packages.GetComponent<AGXUnity.RigidBody>().MassProperties.Mass.UserValue = 200f;
            var cargo = packages.AddComponent<CargoCollisionListenerAGX>();
            Vehicles.SetField(cargo, "_collisionWith", new System.Collections.Generic.List<Tags> { Tags.StaticAGXProp, Tags.AGXCollision });
            cargo.ExcludedShapes = new System.Collections.Generic.List<GameObject> { pallet };
            pallet.AddComponent<PalletSet>().Packages = new[] { cargo };
            Resources.Register(BaseDynamicObjectDescriptor.PALLETAGX_NAME, pallet);

            // The tines: a body that the carriage carries, 1.2 m long and 0.8 m across, in the merge-split sensor about them
            var physics = Resources.Load<GameObject>("Vehicles/" + Vehicles.Forklift + "/Physics");
            // The tines are a child of the forklift physics prefab's FakeVehicle, 0.05 m thick,
            // and kinematic so that Carriage, not contacts, sets their motion.
            var tines = Box(physics.transform.Find("FakeVehicle").gameObject, "Tines", Vector3.zero, new Vector3(0.4f, 0.025f, 0.6f), false);
            tines.GetComponent<AGXUnity.RigidBody>().MotionControl = agx.RigidBody.MotionControl.KINEMATICS;
            var sensor = new GameObject("Sensor").AddComponent<AGXUnity.Collide.Box>();
            sensor.transform.SetParent(tines.transform, false);
            // The sensor exceeds the tines by 0.1 m on each side across and along and by 0.275 m
            // above and below, so it reaches a pallet resting on them; the listener hears only
            // bodies tagged Box, as the pallet prefab is.
            sensor.HalfExtents = new Vector3(0.5f, 0.3f, 0.7f);
            sensor.IsSensor = true;
            var listener = tines.AddComponent<MergeSplitListenerAGX>();
            Vehicles.SetField(listener, "_collisionWith", new System.Collections.Generic.List<Tags> { Tags.Box });
            listener.NotifyMergeSplit = true;
            listener.showDetailedDebugLog = true;
            tines.AddComponent<Carriage>();
        }

        /// <summary>
        /// Every body of the yard and of the prefabs comes from here: a child at a local position
        /// with an AGX rigid body and a box shape of the given half extents, a sensor when asked.
        /// </summary>
        static GameObject Box(GameObject parent, string name, Vector3 position, Vector3 halfExtents, bool sensor)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            go.transform.localPosition = position;
            go.AddComponent<AGXUnity.RigidBody>();
            var box = go.AddComponent<AGXUnity.Collide.Box>();
            box.HalfExtents = halfExtents;
            box.IsSensor = sensor;
            return go;
        }

        // A loading area: a sensor 3 m square and 2 m high on the floor
        static void Area(GameObject yard, string id, Vector3 centre)
        {
            // Raising the centre by the half height of 1 m puts the sensor's bottom on the floor;
            // it is static and hears only Box-tagged bodies, under the area's id.
            var area = Box(yard, "Area " + id, centre + new Vector3(0f, 1f, 0f), new Vector3(1.5f, 1f, 1.5f), true);
            area.GetComponent<AGXUnity.RigidBody>().MotionControl = agx.RigidBody.MotionControl.STATIC;
            var listener = area.AddComponent<LoadingAreaAGX>();
            listener.LoadingAreaId = id;
            Vehicles.SetField(listener, "_collisionWith", new System.Collections.Generic.List<Tags> { Tags.Box });
        }

        public class Installer : MonoInstaller
        {
            /// <summary>
            /// Binds a single scene objects service for the container; Install adds this installer
            /// for a forklift exercise or any replay.
            /// </summary>
            public override void InstallBindings()
            {
                Container.Bind<ISceneObjectsService>().To<SceneObjectsService>().AsSingle();
            }
        }

        public class Carriage : MonoBehaviour
        {
            AGXUnity.RigidBody body;
            Transform chassis;
            ForkliftController forks;

            void FixedUpdate()
            {
                // The parts are found on the first physics step, while forks is still null; the
                // chassis is the tines' sibling named Chassis.
                if (forks == null)
                {
                    body = GetComponent<AGXUnity.RigidBody>().GetInitialized<AGXUnity.RigidBody>();
                    chassis = transform.parent.Find("Chassis");
                    forks = transform.root.GetComponentInChildren<ForkliftController>();
                }
                // At the bottom the tines lie just under the floor's top, in the pallet's openings
                var place = chassis.TransformPoint(new Vector3(0f, 0f, 2.2f));
                // The centre sits 0.035 m below the floor top plus the lift, so with a half height
                // of 0.025 the tines' top is at -0.01 m when lowered; at a lift of 0.5 m the
                // centre is at 0.465 m. The point lies 2.2 m ahead of the chassis along its
                // forward axis.
                place.y = FloorTop - 0.035f + forks.LiftValue;
                // moveTo asks AGX to bring the kinematic body to this pose, in the chassis'
                // rotation, within one fixed step.
                body.Native.moveTo(place.ToHandedVec3(), chassis.rotation.ToHandedQuat(), Time.fixedDeltaTime);
            }
        }

        public class Starter : MonoBehaviour
        {
            IDataBusService bus;
            AGXDynamicObjectsManager manager;
            CargoIsTranslatedCheckingDistance module;
            string last;
            float next;

            // The scene's end lets its pallets go (the manager's DisposeScene) and ends the module
            void OnDestroy()
            {
                // The null checks cover a Starter destroyed before the services were ready, when
                // neither object was made.
                manager?.DisposeScene();
                module?.End();
            }

            void Update()
            {
                var container = Boot.Context != null ? Boot.Context.Container : null;
                if (bus == null)
                {
                    // Setup is retried every frame until the vehicle service and the orchestrator
                    // both report ready; bus stays null until then.
                    var vehicles = container?.TryResolve<IVehicleService>();
                    if (vehicles == null || !vehicles.IsServiceReady || container.TryResolve<IOrchestrator>()?.OrchestratorReady != true)
                        return;
                    bus = container.Resolve<IDataBusService>();
                    // The loading areas built by Install are injected from the container here,
                    // once it is ready.
                    foreach (var area in GetComponentsInChildren<LoadingAreaAGX>())
                        container.Inject(area);
                    manager = container.InstantiateComponent<AGXDynamicObjectsManager>(new GameObject("DynamicObjectsManager"));
                    // The success callback logs each pallet set's name, place and notification
                    // mode; errors go to the error log.
                    manager.InitializeScene(() => Debug.Log("[Pallets] " + string.Join(", ", FindObjectsOfType<PalletSet>().Select(p =>
                        p.name + " at " + Place(p.transform.position) + " (" + p.NotificationMode + ")"))), error => Debug.LogError("[Pallets] " + error));
                    module = container.InstantiateComponent<CargoIsTranslatedCheckingDistance>(new GameObject("CargoModule"));
                    module.Initialize();
                    module.Start();
                    return;
                }
                var pallets = FindObjectsOfType<PalletSet>();
                var forks = FindObjectOfType<ForkliftController>();
                // State is built at most once a second of game time and logged only when its text
                // differs from the last, so an unchanged yard stays quiet.
                if (Time.time < next)
                    return;
                next = Time.time + 1f;
                var moved = bus.TryRead(DataBusKey.CargosMoved, out var data) ? data.Value : 0;
                string state = string.Join(", ", pallets.Select((p, i) => "pallet " + (i + 1) + " " + Place(p.transform.position) + (p.IsMerged ? "" : " split")))
                    + string.Format(CultureInfo.InvariantCulture, "; tines {0} lifted {1:0.00} m; cargos moved {2}",
                        Place(FindObjectOfType<Carriage>()?.transform.position ?? Vector3.zero), forks != null ? forks.LiftValue : 0f, moved);
                if (state == last)
                    return;
                last = state;
                Debug.Log(string.Format(CultureInfo.InvariantCulture, "[Pallets] at {0:0.0} s: ", Time.time) + state);
            }

            /// <summary>
            /// x and z use a three-section format, so a value that rounds to zero prints 0.0 rather
            /// than -0.0: -0.04 gives 0.0, while -0.06 gives -0.1.
            /// </summary>
            static string Place(Vector3 p) => string.Format(CultureInfo.InvariantCulture, "({0:0.0;-0.0;0.0}, {1:0.00}, {2:0.0;-0.0;0.0})", p.x, p.y, p.z);
        }
    }
}
