using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// Game objects kept by name for reuse: a released object is deactivated and waits to be handed out again, active.
    /// </summary>
    public class GameObjectPool
    {
        private readonly Dictionary<string, List<GameObject>> available = new Dictionary<string, List<GameObject>>();
        private readonly Dictionary<GameObject, string> inUse = new Dictionary<GameObject, string>();

        public static GameObjectPool Create()
        {
            return new GameObjectPool();
        }

        public bool IsAnyAvaliable(string name)
        {
            return available.TryGetValue(name, out List<GameObject> objects) && objects.Count > 0;
        }

        /// <summary>Adds an object to the pool, available under that name.</summary>
        public void Add(string name, GameObject obj)
        {
            if (!available.TryGetValue(name, out List<GameObject> objects))
            {
                objects = new List<GameObject>();
                available.Add(name, objects);
            }

            obj.SetActive(false);
            objects.Add(obj);
        }

        /// <summary>Hands out, active, an available object of that name; null when there is none.</summary>
        public GameObject Get(string name)
        {
            if (!IsAnyAvaliable(name))
            {
                return null;
            }

            List<GameObject> objects = available[name];
            GameObject obj = objects[objects.Count - 1];
            objects.RemoveAt(objects.Count - 1);
            inUse.Add(obj, name);
            obj.SetActive(true);
            return obj;
        }

        /// <summary>Takes back an object handed out by the pool.</summary>
        public void Release(GameObject obj)
        {
            if (inUse.TryGetValue(obj, out string name))
            {
                inUse.Remove(obj);
                Add(name, obj);
            }
        }

        /// <summary>Destroys every object of the pool, handed out or not.</summary>
        public void Destroy()
        {
            foreach (List<GameObject> objects in available.Values)
            {
                foreach (GameObject obj in objects)
                {
                    Object.Destroy(obj);
                }
            }

            foreach (GameObject obj in inUse.Keys)
            {
                Object.Destroy(obj);
            }

            available.Clear();
            inUse.Clear();
        }
    }
}
