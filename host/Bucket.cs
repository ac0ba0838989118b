/*
 * Builds a machine's bucket under the given object: a body, a hinge that it and the given cylinder
 * both join to the chassis, and children whose components the bucket's managers read. Part makes
 * each child at an offset from the body, and Bucket links the load manager, the particle generator
 * and the areas to one another by field before it returns the hinge.
 */
using AGXUnity;
using AGXUnity.Collide;
using UnityEngine;

namespace Host
{
    public static partial class Vehicles
    {
        static Constraint Bucket(GameObject fake, RigidBody chassis, Constraint cylinder, GameObject machine)
        {
            var body = Body(fake, "Bucket");
            // The hinge's range runs from 0 to 1.4.
            var hinge = Limited(fake, "BucketHinge", 0f, 1.4f);
            // The bucket tips forward about the hinge's lateral axis
            hinge.transform.localRotation = Quaternion.Euler(0f, 90f, 0f);
            // Both joints get the same pair, so the cylinder moves the bucket body against the
            // chassis about the hinge.
            foreach (var joint in new[] { hinge, cylinder })
            {
                joint.AttachmentPair.ReferenceObject = body.gameObject;
                joint.AttachmentPair.ConnectedObject = chassis.gameObject;
            }

            var load = machine.AddComponent<BucketManager>();
            var floor = Part(body, "Floor", Vector3.zero);
            floor.AddComponent<Box>();
            var area = Part(body, "Area", new Vector3(0f, 0.3f, 0f));
            area.AddComponent<Box>();
            var lip = Part(body, "Lip", new Vector3(0f, 0f, 1.2f));
            var generator = lip.AddComponent<EmptyingParticleGenerator>();
            // The exit sits at the lip's offset, 1.2 m ahead of the floor.
            var exit = Part(body, "Exit", new Vector3(0f, 0f, 1.2f));
            var trigger = exit.AddComponent<BoxCollider>();
            // As a trigger it reports what passes through and pushes nothing.
            trigger.isTrigger = true;
            trigger.size = Vector3.one;
            SetField(exit.AddComponent<BuckektAreaExit>(), "bucketManager", load);

            var bucketBase = floor.AddComponent<BucketBase>();
            SetField(bucketBase, "bucketManager", load);
            SetField(bucketBase, "emptyingParticleGenerator", generator);
            var bucketArea = area.AddComponent<BuckektArea>();
            SetField(bucketArea, "visual", area.transform);
            var areas = machine.AddComponent<BucketAreasManager>();
            areas.bucketArea = bucketArea;
            areas.bucketBase = bucketBase;
            areas.emptyingParticlesGenerator = generator;
            return hinge;
        }

        static GameObject Part(Component parent, string name, Vector3 position)
        {
            var go = new GameObject(name);
            // With false the child keeps its local values, so the position set next is an offset
            // from the parent.
            go.transform.SetParent(parent.transform, false);
            go.transform.localPosition = position;
            return go;
        }
    }
}
