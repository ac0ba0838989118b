using System;
using UnityEngine;

namespace TellaDor.Services.Algoryx
{
    /// <summary>
    /// The AGX collisions of the scene: the dynamic rigid bodies registered with their tags, whose contacts the
    /// service hands to its collision plugins.
    /// </summary>
    public interface IAlgoryxCollisionsService : ISceneService
    {
        bool RegisterDynamicRigidBody(AGXUnity.RigidBody rigidBody, MultiTag tags);

        void DesregisterDynamicRigidBody(AGXUnity.RigidBody rigidBody);

        T GetPlugin<T>() where T : class;

        /// <summary>The callback gets the impacts of the collisionable's rigid body with the scene bodies it collides with.</summary>
        void AddEnterListener(VehicleDynamics.AGX.ICollisionable collisionable, Func<double, GameObject, GameObject, agxCollide.GeometryContact, Tags[], agxSDK.ContactEventListener.KeepContactPolicy> callback);

        void RemoveEnterListener(VehicleDynamics.AGX.ICollisionable collisionable);

        /// <summary>The callback gets the separations of the collisionable's rigid body from the scene bodies it collides with.</summary>
        void AddExitListener(VehicleDynamics.AGX.ICollisionable collisionable, Func<double, GameObject, GameObject, agxCollide.GeometryPair, bool> callback);

        void RemoveExitListener(VehicleDynamics.AGX.ICollisionable collisionable);
    }
}
