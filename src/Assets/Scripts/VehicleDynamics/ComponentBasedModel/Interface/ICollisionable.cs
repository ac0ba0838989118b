/*
 * Describes a body that takes part in AGX contact events: the tags it reacts to, its activation
 * mask, native geometries, rigid body, scene object and the time of its last collision.
 */
using System.Collections.Generic;
using UnityEngine;


namespace VehicleDynamics.AGX
{
    public interface ICollisionable
    {
        List<Tags> CollisionWith { get; }
        agxSDK.ContactEventListener.ActivationMask ActivationMask { get; }
        agxCollide.Geometry[] NativeGeometries { get; }
        AGXUnity.RigidBody Rigidbody { get; }
        GameObject GameObject { get; }
        double LastCollision { get; set; }
    }
}
