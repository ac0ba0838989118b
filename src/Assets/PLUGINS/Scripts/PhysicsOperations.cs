/*
 * Extension methods that move an AGX rigid body straight to a new pose. Both disable the body,
 * write the pose, zero linear and angular velocity, then re-enable it, so it restarts at rest.
 */
using agx;
using AGXUnity.Utils;
using UnityEngine;

namespace TellaDor.AGX
{
    public static class PhysicsOperations
    {
        private static readonly Vec3 _velocityZero = new Vec3(0.0d, 0.0d, 0.0d);
        public static void Translate(this agx.RigidBody rb, Vector3 position, Quaternion rotation)
        {
            rb.setEnable(false);
            // Position and rotation go through the AGXUnity handedness conversions before reaching
            // AGX.
            rb.setPosition(position.ToHandedVec3());
            rb.setRotation(rotation.ToHandedQuat());
            rb.setVelocity(_velocityZero);
            rb.setAngularVelocity(_velocityZero);
            rb.setEnable(true);
        }

        public static void Translate(this agx.RigidBody rb, AffineMatrix4x4 transform)
        {
            rb.setEnable(false);
            rb.setTransform(transform);
            rb.setVelocity(_velocityZero);
            rb.setAngularVelocity(_velocityZero);
            rb.setEnable(true);
        }
    }
}
