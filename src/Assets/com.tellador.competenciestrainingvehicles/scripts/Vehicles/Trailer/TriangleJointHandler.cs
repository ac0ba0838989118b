/*
 * Finds the model's TriangleJointDescriptor, inactive children included, and reparents its
 * triangle to the jointPosition of the vehicle's first Front JointDescriptor, keeping its world
 * pose. Nothing changes when any of these is missing.
 */
using UnityEngine;
using VehiclePhysics;

namespace TellaDor.Vehicles
{
    public static class TriangleJointHandler
    {
        public static void Setup(VehicleBase vehicle, GameObject model3D)
        {
            var triangleJoint = model3D.GetComponentInChildren<TriangleJointDescriptor>(true);
            if (triangleJoint == null || triangleJoint.triangle == null)
            {
                return;
            }

            foreach (JointDescriptor joint in vehicle.GetComponentsInChildren<JointDescriptor>(true))
            {
                if (joint.pos == JointDescriptor.Position.Front)
                {
                    triangleJoint.triangle.SetParent(joint.jointPosition, true);
                    return;
                }
            }
        }
    }
}
