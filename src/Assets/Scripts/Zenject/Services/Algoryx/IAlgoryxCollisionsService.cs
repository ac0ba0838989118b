/*
 * Scene service contract for AGX collisions. It covers registering dynamic rigid bodies with tags,
 * fetching plugins by type, and attaching contact enter and exit callbacks per collisionable,
 * which are removed per collisionable too.
 */
using System;
using UnityEngine;

namespace TellaDor.Services.Algoryx
{
    public interface IAlgoryxCollisionsService : ISceneService
    {
        bool RegisterDynamicRigidBody(AGXUnity.RigidBody rigidBody, MultiTag tags);

        void DesregisterDynamicRigidBody(AGXUnity.RigidBody rigidBody);

        T GetPlugin<T>() where T : class;

        /// <summary>
        /// The enter callback returns whether the contact is kept.
        /// </summary>
        void AddEnterListener(VehicleDynamics.AGX.ICollisionable collisionable, Func<double, GameObject, GameObject, agxCollide.GeometryContact, Tags[], agxSDK.ContactEventListener.KeepContactPolicy> callback);

        void RemoveEnterListener(VehicleDynamics.AGX.ICollisionable collisionable);

        void AddExitListener(VehicleDynamics.AGX.ICollisionable collisionable, Func<double, GameObject, GameObject, agxCollide.GeometryPair, bool> callback);

        void RemoveExitListener(VehicleDynamics.AGX.ICollisionable collisionable);
    }
}
