/*
 * Assets manager for the training editor. AddOrModify delegates placement to the base items
 * manager, then sets the prefab and size and returns the asset's Id. A separate method sets the
 * AgxPhysics flag on an asset.
 */
using System.Collections.Generic;
using TrainingManager;
using UnityEngine;

namespace TellaDor.Services.TrainingManager
{
    public class TrainingManagerEditorAssetsManager : TrainingManagerEditorItemsManager<TMAsset>, IAssetManagerContainer
    {
        public TrainingManagerEditorAssetsManager(List<TMAsset> assets) : base(assets) { }

        public int AddOrModify(string prefab, string guid, Vector3 position, Vector3 angle, Vector3 size)
        {
            TMAsset asset = AddOrModify(prefab, position, angle);
            asset.Prefab = prefab;
            asset.Size = size;
            return asset.Id;
        }

        public void SetAgxPhysicsAttribute(TMAsset asset, bool agxPhysics)
        {
            asset.AgxPhysics = agxPhysics;
        }
    }
}
