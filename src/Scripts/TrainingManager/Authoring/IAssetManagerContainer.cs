using UnityEngine;

namespace TellaDor.Services.TrainingManager
{
    /// <summary>Keeps a kind of asset of the exercise that the training manager's editor places: its data and its objects.</summary>
    public interface IAssetManagerContainer
    {
        /// <summary>Adds the asset of that prefab at that place (or modifies the one there) and gives its id.</summary>
        int AddOrModify(string prefab, string guid, Vector3 position, Vector3 angle, Vector3 size);

        void AddObject(GameObject item);
    }
}
