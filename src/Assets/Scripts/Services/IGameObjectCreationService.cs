using System;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>Makes the game objects of the exercise from prefabs, injected, and tells the replay about each one.</summary>
    public interface IGameObjectCreationService
    {
        /// <summary>Raised with every game object that the service creates, so that the replay can record it.</summary>
        event Action<GameObject> OnReplayGameObjectSpawn;

        GameObject Create(GameObject prefab);
        GameObject Create(GameObject prefab, Transform parent);

        /// <summary>Creates the object for all the simulator's network (here one process is server and client) and hands it to onSpawned.</summary>
        void NetCreate(GameObject prefab, Action<GameObject> onSpawned);

        /// <summary>Hands the prefab of the entity so named to onLoaded; throws when there is no such entity.</summary>
        void GetEntity(string entityName, Action<GameObject> onLoaded);

        void Destroy(GameObject gameObject);
    }
}
