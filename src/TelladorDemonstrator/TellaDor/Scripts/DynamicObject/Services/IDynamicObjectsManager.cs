/*
 * Creates dynamic objects at a position and rotation from a prefab name or a descriptor; one
 * overload passes the created GameObject to a callback.
 */
using System;
using Tellador.DynamicObject.Descriptors;
using UnityEngine;

namespace Tellador.DynamicObject.Services
{
    public interface IDynamicObjectsManager
    {
        void CreateObject(string prefabName, Vector3 position, Quaternion rotation);
        void CreateObject(string prefabName, Vector3 position, Quaternion rotation, Action<GameObject> createdCallback);
        void CreateObject(BaseDynamicObjectDescriptor descriptor, Vector3 position, Quaternion rotation);
    }
}
