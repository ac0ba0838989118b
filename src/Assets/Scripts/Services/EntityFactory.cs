/*
 * Loads prefabs from Resources by name, caches them and copies them through the Zenject container,
 * so injection runs on each copy. LoadAsset with a callback loads and then instantiates. GetAsset
 * hands over the cached prefab itself. CreateInstance by name needs the prefab cached already.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace TellaDor.Services
{
    public class EntityFactory
    {
        private readonly DiContainer container;
        private readonly Dictionary<string, GameObject> assets = new Dictionary<string, GameObject>();

        /// <summary>
        /// Private, so Create is the only way to build a factory.
        /// </summary>
        private EntityFactory(DiContainer container)
        {
            this.container = container;
        }

        public static EntityFactory Create(IBundleService bundleService, DiContainer container)
        {
            return new EntityFactory(container);
        }

        public bool IsLoaded(string entityName)
        {
            return assets.ContainsKey(entityName);
        }

        public void GetAsset(string entityName, Action<GameObject> onLoad)
        {
            // The callback runs synchronously with the prefab itself, not a copy. It is not called
            // when the load throws.
            onLoad(LoadAsset(entityName));
        }

        public void LoadAsset(string entityName, Action<GameObject> onLoad)
        {
            LoadAsset(entityName);
            // The copy is named after the entity name, which may differ from the prefab's own
            // name.
            onLoad(CreateInstance(entityName));
        }

        public GameObject CreateInstance(string entityName)
        {
            if (!assets.TryGetValue(entityName, out GameObject prefab))
            {
                // Thrown when no LoadAsset or GetAsset has cached the name yet.
                throw new InvalidOperationException("The entity " + entityName + " is not loaded");
            }

            GameObject instance = CreateInstance(prefab);
            instance.name = entityName;
            return instance;
        }

        public GameObject CreateInstance(GameObject prefab)
        {
            // InstantiatePrefab runs the container's injection on the new object's components.
            GameObject instance = container.InstantiatePrefab(prefab);
            instance.name = prefab.name;
            return instance;
        }

        private GameObject LoadAsset(string entityName)
        {
            if (!assets.TryGetValue(entityName, out GameObject prefab))
            {
                prefab = Resources.Load<GameObject>(entityName);
                // A failed load is not cached, so a later call tries Resources again.
                if (prefab == null)
                {
                    throw new KeyNotFoundException("There is no entity " + entityName);
                }

                assets.Add(entityName, prefab);
            }

            return prefab;
        }
    }
}
