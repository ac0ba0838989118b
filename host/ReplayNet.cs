/*
 * Adds replay and network descriptors and syncs to loaded vehicle prefabs, and builds the scene's
 * recorded objects in code. Register fits plate and wheel variants to two traffic models and parts
 * and syncs to the dumper, forklift, dozer and wheel loader physics prefabs, then hands over to
 * QuarrySignalsNet.Register, which works on some of the same prefabs. Scenery creates the parked
 * truck, cyclist, pedestrian, road sign and bucket prop through SceneObject, each with its own
 * fixed id, and passes the truck on to QuarrySignalsNet.Scenery. Child is the shared helper that
 * also serves the other files, and ExcavatorBusLog reports excavator telemetry once a second.
 */
using System.Collections.Generic;
using TellaDor.Graphics;
using TellaDor.Services.Registry;
using UnityEngine;
using UnityEngine.Networking;

namespace Host
{
    public static class ReplayNet
    {
        /// <summary>
        /// Fixed instance ids that SceneObject writes into each object's RegistrableIdentity; they
        /// stay apart from QuarrySignalsNet's 9101 to 9103.
        /// </summary>
        public const int TruckId = 9001, CyclistId = 9002, PedestrianId = 9003, SignId = 9004, BucketPropId = 9005;

        public static void Register()
        {
            // Both traffic models get the same plate and axle variant pivots that Scenery later
            // gives the parked truck.
            foreach (string car in new[] { "Golf", "RigidTruck" })
                Variants(Resources.Load<GameObject>("Traffic/" + car + "/Model3D"));
            Dumper(Resources.Load<GameObject>("Vehicles/" + Vehicles.Machine + "/Physics"));
            var lights = Resources.Load<GameObject>("Vehicles/" + Vehicles.Machine + "/Lights");
            lights.AddComponent<NetworkIdentity>();
            NetAuthorityBehaviour.AddTo(lights, typeof(VehicleLightsSync));
            Forklift(Resources.Load<GameObject>("Vehicles/" + Vehicles.Forklift + "/Physics"));
            Dozer(Resources.Load<GameObject>("Vehicles/" + Vehicles.Dozer + "/Physics"));
            WheelLoader(Resources.Load<GameObject>("Vehicles/" + Vehicles.WheelLoader + "/Physics"));
            // This runs after Dumper, so the dumper's Physics prefab ends up with both files'
            // syncs.
            QuarrySignalsNet.Register();
        }

        // The forklift's front: back, mast columns, fork nails and wheels under its chassis; on the network, its
        // transform sync sets the parts' poses to be sent
        static void Forklift(GameObject physics)
        {
            // The prefab must already hold FakeVehicle with a Chassis under it; every other part
            // is created here as a new child.
            var fake = physics.transform.Find("FakeVehicle").gameObject;
            var parts = physics.AddComponent<VehicleDynamics.Descriptors.Algoryx.AGXFrontForkPartsDescriptor>();
            parts.Chasis = fake.transform.Find("Chassis").gameObject;
            parts.Back = Child(fake, "Back");
            parts.ExtColumn = Child(fake, "ExtColumn");
            // The columns nest external, mid, internal, with both nails under the internal one, so
            // moving an outer column carries everything inside it.
            parts.MidColumn = Child(parts.ExtColumn, "MidColumn");
            parts.IntColumn = Child(parts.MidColumn, "IntColumn");
            parts.LeftForkNail = Child(parts.IntColumn, "LeftForkNail");
            parts.RightForkNail = Child(parts.IntColumn, "RightForkNail");
            // Its wheels, where its physics has them (else marks of them)
            foreach (string wheel in new[] { "FrontLeftWheel", "FrontRightWheel", "RearLeftWheel", "RearRightWheel" })
                parts.Wheels.Add(fake.transform.Find(wheel) ?? Child(fake, wheel).transform);
            // Under Unity's networking, local player authority lets the client that holds
            // authority drive the object's state.
            physics.AddComponent<NetworkIdentity>().localPlayerAuthority = true;
            NetAuthorityBehaviour.AddTo(physics, typeof(AGXForkliftTransformSync));
            NetAuthorityBehaviour.AddTo(physics, typeof(AGXWheelSync));
            physics.AddComponent<Network.NetLog>();
        }

        // The dust that the dozer's blade throws while it moves, kept in step on the network
        static void Dozer(GameObject physics)
        {
            // The blade goes with the frame that carries it
            physics.AddComponent<BladeParticlesFXComponent>().blade = physics.transform.Find("FakeVehicle/Chassis");
            Child(physics, "BladeDust").AddComponent<ParticleSystem>();
            physics.AddComponent<NetworkIdentity>().localPlayerAuthority = true;
            NetAuthorityBehaviour.AddTo(physics, typeof(ExtendedParticlesSync));
            physics.AddComponent<Network.NetLog>();
        }

        // The wheel loader's arm (articulation, boom and bucket with their cylinders) and its load-weight lights
        static void WheelLoader(GameObject physics)
        {
            var fake = physics.transform.Find("FakeVehicle");
            // The parts move with the boom, bucket and front frame, as the excavator's
            Transform Part(string name) => Vehicles.MovingPart(fake, name);
            // Part resolves each name under FakeVehicle through Vehicles.MovingPart; each cylinder
            // uses one transform for axis and piston, and links to the hinge it drives.
            var arm = physics.AddComponent<WheelLoaderDescriptor>();
            arm.steeringAxis = Part("Steer");
            arm.boomAxis = Part("BoomHinge");
            arm.bucketAxis = Part("BucketHinge");
            // The bellcrank is left with its default values.
            arm.bellcrank = new MachineryDescriptor.Bellcrank();
            arm.boomCylinder = new MachineryDescriptor.Cylinder { axis = Part("BoomCylinder"), piston = Part("BoomCylinder"), link = Part("BoomHinge") };
            arm.bucketCylinder = new MachineryDescriptor.Cylinder { axis = Part("BucketCylinder"), piston = Part("BucketCylinder"), link = Part("BucketHinge") };
            // Each colour gets its own empty child.
            var loadweight = physics.AddComponent<LoadweightSystemDescriptor>();
            loadweight.GreenLight = Child(physics, "GreenLight");
            loadweight.YellowLight = Child(physics, "YellowLight");
            loadweight.RedLight = Child(physics, "RedLight");
            physics.AddComponent<NetworkIdentity>().localPlayerAuthority = true;
            NetAuthorityBehaviour.AddTo(physics, typeof(LoadWeightLightsSync));
            physics.AddComponent<Network.NetLog>();
        }

        // Two plates and two axles of wheels, each with its variants (plates of three designs, wheels of two)
        static void Variants(GameObject go)
        {
            // Each plate gets its own PlateDescriptor, so the model carries two, each with a
            // three-variant pivot.
            foreach (string plate in new[] { "FrontPlate", "BackPlate" })
                go.AddComponent<PlateDescriptor>().TransformPivots.Add(Pivot(go, plate, 3));
            // Find locates the axle pivot that Pivot has just created; the wheel is added beside
            // that axle's variant children.
            var front = go.AddComponent<WheelsPivotDescriptor>();
            front.TransformPivots.Add(Pivot(go, "FrontAxle", 2));
            front.FrontWheels.Add(Child(go.transform.Find("FrontAxle").gameObject, "FrontWheel").transform);
            var back = go.AddComponent<WheelsPivotDescriptor>();
            back.TransformPivots.Add(Pivot(go, "BackAxle", 2));
            back.BackWheels.Add(Child(go.transform.Find("BackAxle").gameObject, "BackWheel").transform);
        }

        /// <summary>
        /// Makes a pivot child with numbered variant children, only the first active: Pivot(go,
        /// "FrontPlate", 3) gives FrontPlate0 active and FrontPlate1 and FrontPlate2 inactive.
        /// </summary>
        static VehicleTextureDescriptor.MyList Pivot(GameObject go, string name, int variants)
        {
            var pivot = Child(go, name);
            for (int i = 0; i < variants; i++)
                Child(pivot, name + i).SetActive(i == 0);
            return new VehicleTextureDescriptor.MyList { TransformPivot = pivot.transform };
        }

        /// <summary>
        /// Setting the parent without keeping the world position leaves the child at the parent's
        /// origin.
        /// </summary>
        internal static GameObject Child(GameObject parent, string name)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent.transform, false);
            return child;
        }

        // The dumper's wheels, its two skins, its wipers and its optional beacon; the syncs of its glass, skin, optional
        // parts and particles (the rain on its windshield)
        static void Dumper(GameObject physics)
        {
            // Two axles; a wheel name that Find does not locate leaves that wheel's transform
            // null.
            var wheels = physics.AddComponent<WheelsDescriptor>();
            WheelsDescriptor.Wheel Wheel(string name) => new WheelsDescriptor.Wheel { wheel = physics.transform.Find("FakeVehicle/" + name) };
            wheels.axles = new[]
            {
                new WheelsDescriptor.Axle { leftWheel = Wheel("FrontLeftWheel"), rightWheel = Wheel("FrontRightWheel") },
                new WheelsDescriptor.Axle { leftWheel = Wheel("BackLeftWheel"), rightWheel = Wheel("BackRightWheel") },
            };
            // The prefab must already carry a VehicleMeshDescriptor; two skins are added, each
            // with one material named Body plus its id's number.
            var mesh = physics.GetComponent<VehicleMeshDescriptor>();
            foreach (VehicleMeshDescriptor.Skin.Id id in new[] { VehicleMeshDescriptor.Skin.Id.Default, (VehicleMeshDescriptor.Skin.Id)1 })
                mesh.skins.Add(new VehicleMeshDescriptor.Skin { id = id, materials = new[] { new Material((Shader)null) { name = "Body" + (int)id } } });
            physics.AddComponent<Animator>();
            physics.AddComponent<WiperDescriptor>();
            physics.AddComponent<OptionalGameObjectsDescriptor>().optionalGameObjects = new List<GameObject> { Child(physics, "Beacon") };
            foreach (var sync in new[] { typeof(VehicleGlassSync), typeof(VehicleSkinSync), typeof(VehicleOptionalSync), typeof(ParticlesSync) })
                NetAuthorityBehaviour.AddTo(physics, sync);
        }

        public static void Scenery()
        {
            // The telemetry log lives in the scene as its own object.
            new GameObject("ExcavatorBusLog").AddComponent<ExcavatorBusLog>();
            var truck = SceneObject("ParkedTruck", TruckId, new Vector3(-10f, 0f, 20f));
            Variants(truck);
            // GetComponent returns one of the truck's two plate descriptors, and only its first
            // pivot changes.
            truck.GetComponent<PlateDescriptor>().TransformPivots[0].ObjectPositionY = 2;
            // QuarrySignalsNet.Scenery later finds Cargo/SandLow by that path, so these names must
            // stay in step with it.
            var cargo = Child(truck, "Cargo").AddComponent<CargoDescriptor>();
            cargo.optionalGameObjects = new List<GameObject> { Child(cargo.gameObject, "SandLow"), Child(cargo.gameObject, "SandHigh") };
            truck.AddComponent<SMKTrafficVehicleGraphicsDescriptor>().DustParticle = Child(truck, "Dust").AddComponent<ParticleSystem>();
            foreach (var sync in new[] { typeof(MultiplePlatesSync), typeof(MultipleWheelsPivotSync), typeof(TrafficVehicleWheelSync),
                typeof(TellaDor.Services.Replay.SMKTrafficVehicleGraphicsSync), typeof(OptionalCargoSync) })
                NetAuthorityBehaviour.AddTo(truck, sync);
            // Must follow the cargo's creation above, which the quarry's scenery reads.
            QuarrySignalsNet.Scenery(truck);

            var cyclist = SceneObject("Cyclist", CyclistId, new Vector3(-6f, 0f, 30f));
            // One animator serves as the descriptor's vehicle animator for the cyclist sync.
            cyclist.AddComponent<SMKTrafficVehicleGraphicsDescriptor>().VehicleAnimator = cyclist.AddComponent<Animator>();
            NetAuthorityBehaviour.AddTo(cyclist, typeof(CyclistAnimationSync));

            var pedestrian = SceneObject("Pedestrian", PedestrianId, new Vector3(-4f, 0f, 40f));
            // It crosses the quarry's two lanes and their sides
            pedestrian.AddComponent<CrossingEntityMovement>().crossingDistance = 30f;
            NetAuthorityBehaviour.AddTo(pedestrian, typeof(CrossingEntitySync));

            // The sign's NetworkIdentity is destroyed at once, so it stays in the replay registry
            // without a network identity.
            var sign = SceneObject("RoadSign_TM", SignId, new Vector3(-8f, 0f, 10f));
            Object.DestroyImmediate(sign.GetComponent<NetworkIdentity>());
            var offsets = sign.AddComponent<OffsetTextureDescriptor>();
            offsets.renderers = new Renderer[] { sign.AddComponent<MeshRenderer>() };
            offsets.renderers[0].sharedMaterials = new[] { new Material((Shader)null) { name = "Signs" } };
            // Three texture offsets; element 1 selects the second, (0.5, 0).
            offsets.offsets = new[] { Vector2.zero, new Vector2(0.5f, 0f), new Vector2(0f, 0.5f) };
            offsets.OffsetElement = 1;

            var bucket = SceneObject("BucketProp", BucketPropId, new Vector3(12f, 0f, 12f));
            // The tag and the bucket child come before LoadedAssetNetBehaviour is added.
            bucket.AddComponent<MultiTag>().Tags.Add(Tags.AGXBucketProp);
            Child(bucket, "Bucket").AddComponent<BucketManager>();
            NetAuthorityBehaviour.AddTo(bucket, typeof(LoadedAssetNetBehaviour));
        }

        // An object of the scene, with its id in the scene, that the replay records and the server spawns
        internal static GameObject SceneObject(string name, int id, Vector3 position)
        {
            // Every scene object gets a position, a Replay-registered identity with its id, a
            // ReplayIdentity and a NetworkIdentity, in that order.
            var go = new GameObject(name);
            go.transform.position = position;
            var identity = go.AddComponent<RegistrableIdentity>();
            identity.instanceID = id;
            identity.registryTypes.Add(RegistryType.Replay);
            go.AddComponent<TellaDor.Services.Replay.ReplayIdentity>();
            go.AddComponent<NetworkIdentity>();
            return go;
        }
    }

    /// <summary>
    /// Logs the excavator telemetry values once per whole second of simulated time, after the
    /// orchestrator reports ready.
    /// </summary>
    public class ExcavatorBusLog : MonoBehaviour
    {
        /// <summary>
        /// The nine telemetry values it reads, each printed with its header.
        /// </summary>
        static readonly TellaDor.Services.Telemetry.TelemetryId[] Ids =
        {
            TellaDor.Services.Telemetry.TelemetryId.BLSwingPosition, TellaDor.Services.Telemetry.TelemetryId.BLBoomPosition,
            TellaDor.Services.Telemetry.TelemetryId.BLStickPosition, TellaDor.Services.Telemetry.TelemetryId.BLBucketPosition,
            TellaDor.Services.Telemetry.TelemetryId.AguilonMode, TellaDor.Services.Telemetry.TelemetryId.SwingBlocked,
            TellaDor.Services.Telemetry.TelemetryId.InputsBlocked, TellaDor.Services.Telemetry.TelemetryId.BucketLocked,
            TellaDor.Services.Telemetry.TelemetryId.IsoSaeMode
        };

        /// <summary>
        /// Starts at 0, so the first line comes once Time.time reaches 1 s.
        /// </summary>
        int second;

        void Update()
        {
            // Returns until a new whole second starts, a context exists and its orchestrator
            // resolves and is ready; a second with no frame is skipped, not caught up.
            if (Mathf.FloorToInt(Time.time) <= second || Boot.Context == null || Boot.Context.Container.TryResolve<IOrchestrator>()?.OrchestratorReady != true)
                return;
            second = Mathf.FloorToInt(Time.time);
            // The training manager's mode has no telemetry
            var telemetry = Boot.Context.Container.TryResolve<TellaDor.Services.Telemetry.ITelemetryService>();
            // Without a telemetry service it returns; second is already updated, so it tries again
            // next second.
            if (telemetry == null)
                return;
            // Only values that TryGetValue finds are kept, in the "0.##" form: 3.5 prints as 3.5
            // and 2 as 2.
            var values = new List<string>();
            foreach (var id in Ids)
                if (telemetry.TryGetValue(id, out float value))
                    values.Add(id.Header + " " + value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
            // A second in which no value is found logs nothing.
            if (values.Count > 0)
                Debug.Log("Excavator bus at " + second + " s: " + string.Join(", ", values));
        }
    }

}
