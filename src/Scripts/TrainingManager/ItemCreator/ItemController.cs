using TrainingManager;
using UnityEngine;

namespace TellaDor.Services.TrainingManager
{
    /// <summary>
    /// An item in the training manager's editor (on the item, or on the options panel under it): it knows the item's id,
    /// which the item creator puts at the end of the names that it gives.
    /// </summary>
    public class ItemController : MonoBehaviour
    {
        public int Id { get; private set; }

        /// <summary>The item that the controller stands for: its object, or the one that holds its options panel.</summary>
        protected Transform Item => transform.root;

        public void InitItem()
        {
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
