/*
 * Instantiates prefabs through the container of the active scene's SceneContext, falling back to
 * the injected container. Objects that GameObjectUtils marks as replay objects are reported
 * through OnReplayGameObjectSpawn. NetCreate also spawns the object on the UNet server when one is
 * active. GetEntity loads a prefab from Resources by name.
 */
using System;
using System.Collections.Generic;
using MovementEffects;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Zenject;

namespace TellaDor.Services
{
    public class GameObjectCreationService : IGameObjectCreationService
    {
        private const string LogTag = "[GameObjectCreationService]";

        [Inject] private DiContainer container;

        public event Action<GameObject> OnReplayGameObjectSpawn;

        public GameObject Create(GameObject prefab)
        {
            GameObject created = SceneContainer().InstantiatePrefab(prefab);
            Spawned(created);
            return created;
        }

        public GameObject Create(GameObject prefab, Transform parent)
        {
            GameObject created = SceneContainer().InstantiatePrefab(prefab);
            // With false, the prefab's local position, rotation and scale are kept relative to the
            // new parent.
            created.transform.SetParent(parent, false);
            Spawned(created);
            return created;
        }

        // The recorder and the replay are told of the objects that the replay records
        private void Spawned(GameObject created)
        {
            if (GameObjectUtils.IsReplayObject(created))
                OnReplayGameObjectSpawn?.Invoke(created);
        }

        public void NetCreate(GameObject prefab, Action<GameObject> onSpawned)
        {
            GameObject spawned = Create(prefab);
            // Without an active server the object is created only locally, and the callback still
            // runs.
            if (NetworkServer.active)
            {
                NetworkServer.Spawn(spawned);
            }
            // Handed over the next frame, when UNet's client gets the spawn
            Timing.CallDelayed(0f, () => onSpawned?.Invoke(spawned));
        }

        public void GetEntity(string entityName, Action<GameObject> onLoaded)
        {
            GameObject prefab = Resources.Load<GameObject>(entityName);
            if (prefab == null)
            {
                // Throws instead of calling back, so onLoaded never receives null.
                throw new KeyNotFoundException(LogTag + " There is no entity " + entityName);
            }

            onLoaded(prefab);
        }

        public void Destroy(GameObject gameObject)
        {
            // Unity destroys the object at the end of the current frame, not at once.
            UnityEngine.Object.Destroy(gameObject);
        }

        private DiContainer SceneContainer()
        {
            Scene activeScene = SceneManager.GetActiveScene();
            foreach (SceneContext context in UnityEngine.Object.FindObjectsOfType<SceneContext>())
            {
                // Only a context that has run and belongs to the active scene counts, and the
                // first match wins.
                if (context.HasRun && context.gameObject.scene == activeScene)
                {
                    return context.Container;
                }
            }

            // Used while no such context exists, for example before the active scene's context has
            // run.
            return container;
        }
    }
}
