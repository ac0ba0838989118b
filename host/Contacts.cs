using System.Collections.Generic;
using System.Globalization;
using AGXUnity;
using TellaDor.Services.Algoryx;
using TellaDor.Services.Infraction;
using UnityEngine;
using VehicleDynamics.AGX;

namespace Host
{
    // The AGX machine's collisions: its chassis' box hears the tagged bodies it runs into (CollisionListenerAGX), which
    // the machine's collision detector reads; the dumper's exercise 3 puts mud and then a cone in its way
    public static class Contacts
    {
        public const string ConeExercise = "3", GateExercise = "4";
        // The mine's gate of exercise 4: its outside and inside sensors across the way
        public static readonly Vector3 GateOutside = new Vector3(0f, 1.5f, 20f), GateInside = new Vector3(0f, 1.5f, 26f);
        public static readonly Vector3 ConePlace = new Vector3(0f, 0.35f, 30f), MudPlace = new Vector3(0f, 1f, 15f);
        static readonly ShapeMaterial Steel = Material("Steel"), SteelOnMud = Material("SteelOnMud");

        static ShapeMaterial Material(string name)
        {
            var material = ScriptableObject.CreateInstance<ShapeMaterial>();
            material.name = name;
            return material;
        }

        // The dumper's chassis: its body's box (4.6 m across, 2.4 m high, 9 m long, of steel) and its listener
        internal static void Machine(RigidBody chassis)
        {
            var box = chassis.gameObject.AddComponent<AGXUnity.Collide.Box>();
            box.HalfExtents = new Vector3(2.3f, 1.2f, 4.5f);
            box.Material = Steel;
            var listener = chassis.gameObject.AddComponent<CollisionListenerAGX>();
            Vehicles.SetField(listener, "_collisionWith", new List<Tags> { Tags.ConeAGXCollision, Tags.AGXCollision, Tags.GateOutside, Tags.GateInside });
        }

        // The detector of the machine's collisions, by the tag of what it hits
        internal static void Detector(GameObject root)
        {
            var detector = Infractions.Detector<AlgoryxCollisionInfraction>(root, InfractionId.CollisionWithConeAGX, Category.Security, true);
            detector.TagsToCheck = new List<AlgoryxCollisionInfraction.TagInfractionId>
            {
                new AlgoryxCollisionInfraction.TagInfractionId { Tag = Tags.ConeAGXCollision, InfractionId = InfractionId.CollisionWithConeAGX },
                new AlgoryxCollisionInfraction.TagInfractionId { Tag = Tags.AGXCollision, InfractionId = InfractionId.Collision },
            };
        }

        // The forklift's chassis: its body's box (1.1 m across, 1.2 m high, 2.4 m long) that must not touch the props
        // (ForbiddenContactAGX, the machine's IForbiddenContact)
        internal static void ForkliftChassis(RigidBody chassis)
        {
            chassis.gameObject.AddComponent<AGXUnity.Collide.Box>().HalfExtents = new Vector3(0.55f, 0.6f, 1.2f);
            var listener = chassis.gameObject.AddComponent<VehicleDynamics.ForbiddenContactAGX>();
            Vehicles.SetField(listener, "_collisionWith", new List<Tags> { Tags.StaticAGXProp });
        }

        // The detector of the props that the machine touches
        internal static void ForbiddenDetector(GameObject root)
        {
            Infractions.Detector<ForbiddenContactInfraction>(root, InfractionId.ForbiddenContact, Category.Security).TagsToCheck = new List<ForbiddenContactInfraction.TagInfractionId>
            {
                new ForbiddenContactInfraction.TagInfractionId { Tag = Tags.StaticAGXProp, category = Category.Security, InfractionId = InfractionId.ForbiddenContact },
            };
        }

        // The entry to the mine through its gate, outside then inside (the gates' tags that the chassis' listener hears)
        internal static void GateDetector(GameObject root)
        {
            var detector = Infractions.Detector<AlgoryxForbiddenEntry>(root, InfractionId.ForbiddenEntry, Category.Security, true);
            detector.TagsToCheck = new List<AlgoryxForbiddenEntry.TagInfractionId>();
            detector.TimeToHigh = 0.1f;
            detector.TimeToLowColdDownTime = 1f;
        }

        // A gate's sensor: a static box 6 m wide, 3 m high and 1 m deep across the way, with its tag
        internal static void Gate(Vector3 place, Tags tag)
        {
            var gate = new GameObject(tag.ToString());
            gate.transform.position = place;
            gate.AddComponent<RigidBody>().MotionControl = agx.RigidBody.MotionControl.STATIC;
            var sensor = gate.AddComponent<AGXUnity.Collide.Box>();
            sensor.HalfExtents = new Vector3(3f, 1.5f, 0.5f);
            sensor.IsSensor = true;
            gate.AddComponent<MultiTag>().Tags.Add(tag);
        }

        // The Vehicle Physics Pro vehicles' collisions: what the body hits, heard by its VehicleBase
        internal static void VppDetector(GameObject root)
        {
            var detector = Infractions.Detector<CollisionInfraction>(root, InfractionId.Collision, Category.Security, true);
            detector.TagsToCheck = new List<CollisionInfraction.TagInfractionId>();
            detector.TimeToHigh = 0.1f;
            detector.TimeToLowColdDownTime = 1f;
        }

        // A cone's size: a static body, 0.4 m square and 0.7 m high, with these tags
        internal static GameObject Cone(string name, Vector3 place, params Tags[] tags)
        {
            var cone = new GameObject(name);
            cone.transform.position = place;
            cone.AddComponent<RigidBody>().MotionControl = agx.RigidBody.MotionControl.STATIC;
            cone.AddComponent<AGXUnity.Collide.Box>().HalfExtents = new Vector3(0.2f, 0.35f, 0.2f);
            cone.AddComponent<MultiTag>().Tags.AddRange(tags);
            return cone;
        }

        // The machine's chassis as a scene body tagged as a dumper, for the listeners of other bodies that name it
        static void Tag(IAlgoryxCollisionsService collisions, RigidBody chassis)
        {
            var tags = chassis.gameObject.AddComponent<MultiTag>();
            tags.Tags.Add(Tags.DumperAGXCollision);
            collisions.RegisterDynamicRigidBody(chassis, tags);
        }

        // A listener of the dumper on this body, registered as a scene body with its own tags
        static T Listener<T>(Zenject.DiContainer container, GameObject body) where T : BaseAlgoryxImpactListener
        {
            var listener = body.AddComponent<T>();
            Vehicles.SetField(listener, "_collisionWith", new List<Tags> { Tags.DumperAGXCollision });
            container.Inject(listener);
            container.Resolve<IAlgoryxCollisionsService>().RegisterDynamicRigidBody(body.GetComponent<RigidBody>(), body.GetComponent<MultiTag>());
            return listener;
        }

        // The test scene's block that logs what runs into it (DebugImpactListener): the machine's chassis
        internal static void DebugBlock(Zenject.DiContainer container, RigidBody chassis)
        {
            Tag(container.Resolve<IAlgoryxCollisionsService>(), chassis);
            // a prop that the chassis' own listener does not name, as that listener would hear the contact first
            var block = Cone("TestBlock", chassis.transform.TransformPoint(new Vector3(0f, 0.35f, 8f)), Tags.StaticAGXProp);
            Listener<DebugImpactListener>(container, block);
            Debug.Log(string.Format(CultureInfo.InvariantCulture, "Test scene block at {0}", block.transform.position));
        }

        // The cone exercise's mud: a sensor 6 m square on the way to the cone that swaps the steel of the dumper's
        // chassis for steel on mud while it is in (MaterialSwapListenerAGX), once the machine is there
        public class Mud : MonoBehaviour
        {
            void Update()
            {
                var vehicles = Boot.Context != null ? Boot.Context.Container.TryResolve<VehicleDynamics.IVehicleService>() : null;
                if (vehicles == null || vehicles.MainVehicle == null || !vehicles.MainVehicle.IsReady)
                    return;
                enabled = false;
                var chassis = ((Component)vehicles.MainVehicle.Dynamics).transform.Find("FakeVehicle/Chassis").GetComponent<RigidBody>();
                Tag(Boot.Context.Container.Resolve<IAlgoryxCollisionsService>(), chassis);
                // built inactive: the listener reads its material pairs as it starts
                gameObject.SetActive(false);
                transform.position = MudPlace;
                gameObject.AddComponent<RigidBody>().MotionControl = agx.RigidBody.MotionControl.STATIC;
                var sensor = gameObject.AddComponent<AGXUnity.Collide.Box>();
                sensor.HalfExtents = new Vector3(3f, 1f, 3f);
                sensor.IsSensor = true;
                gameObject.AddComponent<MultiTag>().Tags.Add(Tags.StaticAGXProp);
                var swap = Listener<MaterialSwapListenerAGX>(Boot.Context.Container, gameObject);
                swap.materialPairs = new List<MaterialSwapListenerAGX.MaterialPair> { new MaterialSwapListenerAGX.MaterialPair { fromMaterial = Steel, toMaterial = SteelOnMud } };
                swap.showDetailedDebugLog = true;
                gameObject.SetActive(true);
            }
        }
    }
}
