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
    // the machine's collision detector reads; the dumper's exercise 3 puts a cone in its way
    public static class Contacts
    {
        public const string ConeExercise = "3";
        public static readonly Vector3 ConePlace = new Vector3(0f, 0.35f, 30f);

        // The dumper's chassis: its body's box (4.6 m across, 2.4 m high, 9 m long) and its listener
        internal static void Machine(RigidBody chassis)
        {
            chassis.gameObject.AddComponent<AGXUnity.Collide.Box>().HalfExtents = new Vector3(2.3f, 1.2f, 4.5f);
            var listener = chassis.gameObject.AddComponent<CollisionListenerAGX>();
            Vehicles.SetField(listener, "_collisionWith", new List<Tags> { Tags.ConeAGXCollision, Tags.AGXCollision });
        }

        // The detector of the machine's collisions, by the tag of what it hits
        internal static void Detector(GameObject root)
        {
            Infractions.Detector<AlgoryxCollisionInfraction>(root, InfractionId.CollisionWithConeAGX, Category.Security);
            var detector = root.GetComponentInChildren<AlgoryxCollisionInfraction>(true);
            // inactive until the service enables it: it reads the machine's body from its Init on
            detector.gameObject.SetActive(false);
            detector.TagsToCheck = new List<AlgoryxCollisionInfraction.TagInfractionId>
            {
                new AlgoryxCollisionInfraction.TagInfractionId { Tag = Tags.ConeAGXCollision, InfractionId = InfractionId.CollisionWithConeAGX },
                new AlgoryxCollisionInfraction.TagInfractionId { Tag = Tags.AGXCollision, InfractionId = InfractionId.Collision },
            };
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

        // The test scene's block that logs what runs into it (DebugImpactListener): the machine's chassis, tagged as a
        // dumper and registered with the collisions service
        internal static void DebugBlock(Zenject.DiContainer container, RigidBody chassis)
        {
            var collisions = container.Resolve<IAlgoryxCollisionsService>();
            var tags = chassis.gameObject.AddComponent<MultiTag>();
            tags.Tags.Add(Tags.DumperAGXCollision);
            collisions.RegisterDynamicRigidBody(chassis, tags);
            // a prop that the chassis' own listener does not name, as that listener would hear the contact first
            var block = Cone("TestBlock", chassis.transform.TransformPoint(new Vector3(0f, 0.35f, 8f)), Tags.StaticAGXProp);
            var listener = block.AddComponent<DebugImpactListener>();
            Vehicles.SetField(listener, "_collisionWith", new List<Tags> { Tags.DumperAGXCollision });
            container.Inject(listener);
            collisions.RegisterDynamicRigidBody(block.GetComponent<RigidBody>(), block.GetComponent<MultiTag>());
            Debug.Log(string.Format(CultureInfo.InvariantCulture, "Test scene block at {0}", block.transform.position));
        }
    }
}
