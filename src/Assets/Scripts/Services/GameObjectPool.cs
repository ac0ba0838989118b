/*
 * Pool of inactive GameObjects grouped by name. Add deactivates and stores an object. Get takes
 * the last one stored, activates it and records its name, and Release puts it back under that
 * name. Destroy destroys every object, idle or in use, and empties both maps.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services
{
    public class GameObjectPool
    {
        private readonly Dictionary<string, List<GameObject>> available = new Dictionary<string, List<GameObject>>();
        /// <summary>
        /// Maps each object handed out by Get to its name, so Release knows which list it goes back
        /// to.
        /// </summary>
        private readonly Dictionary<GameObject, string> inUse = new Dictionary<GameObject, string>();

        public static GameObjectPool Create()
        {
            return new GameObjectPool();
        }

        public bool IsAnyAvaliable(string name)
        {
            return available.TryGetValue(name, out List<GameObject> objects) && objects.Count > 0;
        }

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

        public GameObject Get(string name)
        {
            if (!IsAnyAvaliable(name))
            {
                // The pool never creates objects; callers must Add them first.
                return null;
            }

            List<GameObject> objects = available[name];
            // Taking from the end makes this last-in, first-out with no shifting of the list.
            GameObject obj = objects[objects.Count - 1];
            objects.RemoveAt(objects.Count - 1);
            // Dictionary.Add throws if the same object is handed out twice, for example after it
            // was added to the pool twice.
            inUse.Add(obj, name);
            obj.SetActive(true);
            return obj;
        }

        public void Release(GameObject obj)
        {
            // Objects that did not come from Get are ignored, and so is a second Release of the
            // same object.
            if (inUse.TryGetValue(obj, out string name))
            {
                inUse.Remove(obj);
                Add(name, obj);
            }
        }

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
