using AGXUnity;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The arms of the loaders and the excavator: a part of the arm (a boom, a stick) on its hinge, which its cylinder
    /// turns as it extends, as the bucket's hinge turns by the bucket cylinder (host/Bucket.cs).
    /// </summary>
    public static partial class Vehicles
    {
        /// <summary>The hinge of the arm's part, which turns from 0 to the angle (rad) as the cylinder extends through
        /// its travel: raising the part turns its hinge back (the controllers read the hinge's angle negated).</summary>
        static Constraint ArmHinge(GameObject fake, RigidBody chassis, Constraint cylinder, string name, float angle)
        {
            var part = Body(fake, name.Replace("Hinge", ""));
            // The range's ends in the order that the cylinder's extension spans them
            var hinge = Limited(fake, name, 0f, angle);
            hinge.transform.localRotation = Quaternion.Euler(0f, 90f, 0f);
            foreach (var joint in new[] { hinge, cylinder })
            {
                joint.AttachmentPair.ReferenceObject = part.gameObject;
                joint.AttachmentPair.ConnectedObject = chassis.gameObject;
            }
            return hinge;
        }
    }
}
