/*
 * Merges editor placements into a list of saved items that a subclass hands in; the list is kept
 * by reference, so new items land in the caller's own list. AddOrModify finds the item with equal
 * name and position, or appends a new one, and then sets its angle. AddObject only tracks placed
 * scene objects, for the count in its log line.
 */
using System.Collections.Generic;
using System.Linq;
using TrainingManager;
using UnityEngine;

namespace TellaDor.Services.TrainingManager
{
    public abstract class TrainingManagerEditorItemsManager<T> where T : TMItem, new()
    {
        private readonly List<T> items;
        private readonly List<GameObject> objects = new List<GameObject>();

        protected TrainingManagerEditorItemsManager(List<T> items)
        {
            this.items = items;
        }

        public T GetItem(int id) => items.Find(item => item.Id == id);

        public void AddObject(GameObject item)
        {
            objects.Add(item);
            Debug.Log($"[TrainingManager] Editor: {item.name} placed at {item.transform.position} ({objects.Count} {typeof(T).Name})");
        }

        protected T AddOrModify(string name, Vector3 position, Vector3 angle)
        {
            T item = items.Find(i => i.Name == name && i.Position == position);
            if (item == null)
            {
                // New ids are the current maximum plus one rather than the count: ids 0, 1 and 5
                // give 6, and an empty list starts at 0.
                item = new T { Id = items.Count == 0 ? 0 : items.Max(i => i.Id) + 1, Name = name, Position = position };
                items.Add(item);
            }
            item.Angle = angle;
            return item;
        }
    }
}
