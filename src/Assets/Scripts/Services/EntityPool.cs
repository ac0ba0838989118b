/*
 * Hands out pooled GameObject instances keyed by entity name, and asks the entity factory for a
 * new instance whenever no pooled one is free. The synchronous GetObject overloads grow the pool
 * by one instance on demand and then take from it. The callback overload of GetObject answers at
 * once if the object is already available. Otherwise it queues the callback under the name, asks
 * the factory to load the asset, and OnObjectLoadedInFactory serves every queued callback when the
 * load completes. Destroy clears the waiting callbacks and the pool.
 */
using System;
using System.Collections.Generic;
using Zenject;
using UnityEngine;

namespace TellaDor.Services
{
    public class EntityPool : IAbstractEntityPool<GameObject>
    {
        private EntityFactory entityFactory;
        private GameObjectPool gameObjectPool;
        /// <summary>
        /// Callbacks waiting for an asset load, keyed by entity name; filled by GetObject(name,
        /// onLoad) and read back in OnObjectLoadedInFactory.
        /// </summary>
        private Dictionary<string, List<Action<GameObject>>> onLoadCallbacks;

        public EntityPool(IBundleService bundleService, DiContainer container)
        {
            entityFactory = EntityFactory.Create(bundleService, container);
            gameObjectPool = GameObjectPool.Create();

            onLoadCallbacks = new Dictionary<string, List<Action<GameObject>>>();
        }

        /// <summary>
        /// True when a pooled instance is free or the factory already holds the loaded asset, so
        /// GetObject(name) can build an instance without waiting for a load.
        /// </summary>
        public bool HasObject(string entityName)
        {
            return gameObjectPool.IsAnyAvaliable(entityName) || entityFactory.IsLoaded(entityName);
        }

        public void LoadEntity(string entityName, Action<GameObject> onLoad)
        {
            entityFactory.LoadAsset(entityName, onLoad);
        }

        public GameObject GetObject(string name)
        {
            // Adds exactly one new instance only when none is free, so the Get below always has
            // something to return.
            if (!gameObjectPool.IsAnyAvaliable(name))
            {
                gameObjectPool.Add(name, entityFactory.CreateInstance(name));
            }

            return gameObjectPool.Get(name);
        }

        public GameObject GetObject(GameObject prefab)
        {
            // Pooled under prefab.name, so different prefabs that share a name share one pool
            // entry.
            if (!gameObjectPool.IsAnyAvaliable(prefab.name))
            {
                gameObjectPool.Add(prefab.name, entityFactory.CreateInstance(prefab));
            }

            return gameObjectPool.Get(prefab.name);
        }

        public void Destroy()
        {
            onLoadCallbacks.Clear();
            gameObjectPool.Destroy();
        }

        public void GetObject(string name, Action<GameObject> onLoad)
        {
            // Available objects are delivered synchronously, before this method returns.
            if (HasObject(name))
            {
                onLoad(GetObject(name));
                return;
            }

            // Every request for a name that arrives before its load finishes is appended to the
            // same list, and each of those requests calls LoadAsset again.
            if (!onLoadCallbacks.ContainsKey(name))
            {
                onLoadCallbacks.Add(name, new List<Action<GameObject>>());
            }

            onLoadCallbacks[name].Add(onLoad);
            entityFactory.LoadAsset(name, OnObjectLoadedInFactory);
        }

        public void GetObject(GameObject prefab, Action<GameObject> onLoad)
        {
            onLoad(GetObject(prefab));
        }

        public void GetPrefab(string name, Action<GameObject> onLoad)
        {
            entityFactory.GetAsset(name, onLoad);
        }
        
        /// <summary>
        /// Pools the loaded object under its own name and then gives each waiting callback the
        /// result of GetObject for that name, so obj.name must match the key the callbacks were
        /// queued under.
        /// </summary>
        private void OnObjectLoadedInFactory(GameObject obj)
        {
            gameObjectPool.Add(obj.name, obj);

            for (int i = 0; i < onLoadCallbacks[obj.name].Count; i++)
            {
                onLoadCallbacks[obj.name][i](GetObject(obj.name));
            }
        }

        public void ReleaseObject(GameObject obj)
        {
            gameObjectPool.Release(obj);
        }
    }
}
