/*
 * Creates GameObjects from prefabs, optionally under a parent or spawned over the network. It also
 * loads prefabs by name and destroys objects, and it reports replay objects as they are created.
 */
using System;
using UnityEngine;

namespace TellaDor.Services
{
    public interface IGameObjectCreationService
    {
        event Action<GameObject> OnReplayGameObjectSpawn;

        GameObject Create(GameObject prefab);
        GameObject Create(GameObject prefab, Transform parent);

        void NetCreate(GameObject prefab, Action<GameObject> onSpawned);

        void GetEntity(string entityName, Action<GameObject> onLoaded);

        void Destroy(GameObject gameObject);
    }
}
