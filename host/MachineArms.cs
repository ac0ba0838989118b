/*
 * Builds an arm joint. It makes a part body and a hinge limited to the given range. The hinge and
 * the given cylinder both take the part as their reference and the chassis as their connected
 * object.
 */
using AGXUnity;
using UnityEngine;

namespace Host
{
    public static partial class Vehicles
    {
        static Constraint ArmHinge(GameObject fake, RigidBody chassis, Constraint cylinder, string name, float angle)
        {
            // The part takes the hinge's name without "Hinge", so "BoomHinge" gives "Boom".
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
