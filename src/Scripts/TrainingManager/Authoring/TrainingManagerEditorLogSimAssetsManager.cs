/*
 * Merges a placed log-sim asset into the saved list through the shared lookup, using the prefab as
 * the name, then overwrites its prefab, guid and size and returns the id it keeps or gets.
 */
using System.Collections.Generic;
using TrainingManager;
using UnityEngine;

namespace TellaDor.Services.TrainingManager
{
    public class TrainingManagerEditorLogSimAssetsManager : TrainingManagerEditorItemsManager<TMLogSimAsset>, IAssetManagerContainer
    {
        public TrainingManagerEditorLogSimAssetsManager(List<TMLogSimAsset> assets) : base(assets) { }

        public int AddOrModify(string prefab, string guid, Vector3 position, Vector3 angle, Vector3 size)
        {
            TMLogSimAsset asset = AddOrModify(prefab, position, angle);
            asset.Prefab = prefab;
            asset.Guid = guid;
            asset.Size = size;
            return asset.Id;
        }
    }
}
