/*
 * Gives an editor item's controller its id, parsed from its object name when new or copied from a
 * saved item when restored, and logs either case against the root object.
 */
using TrainingManager;
using UnityEngine;

namespace TellaDor.Services.TrainingManager
{
    public class ItemController : MonoBehaviour
    {
        public int Id { get; private set; }

        protected Transform Item => transform.root;

        public void InitItem()
        {
            // "Trigger_12" gives 12; with no underscore LastIndexOf returns -1, so the whole name
            // is parsed, and non-digits make int.Parse throw.
            Id = int.Parse(name.Substring(name.LastIndexOf('_') + 1));
            Debug.Log($"[TrainingManager] Editor: new {GetType().Name} {Id} ({Item.name})");
        }

        protected void Restore(TMItem item)
        {
            Id = item.Id;
            Debug.Log($"[TrainingManager] Editor: {GetType().Name} {Id} restored ({Item.name}, \"{item.Name}\")");
        }
    }
}
