/*
 * Contract to add or update an asset from a prefab, an id string and transform values, returning
 * an int, and to add a GameObject.
 */
using UnityEngine;

namespace TellaDor.Services.TrainingManager
{
    public interface IAssetManagerContainer
    {
        int AddOrModify(string prefab, string guid, Vector3 position, Vector3 angle, Vector3 size);

        void AddObject(GameObject item);
    }
}
