/*
 * Merges a placed pallet into the saved list, matched on prefab and position, then sets its
 * prefab, enabled flag and cargo and returns the id the pallet keeps or newly gets.
 */
using System.Collections.Generic;
using TrainingManager;
using UnityEngine;

namespace TellaDor.Services.TrainingManager
{
    public class TrainingManagerEditorPalletsManager : TrainingManagerEditorItemsManager<TMPallet>
    {
        public TrainingManagerEditorPalletsManager(List<TMPallet> pallets) : base(pallets) { }

        public int AddOrModify(string prefab, Vector3 position, Vector3 angle, bool enabled, int cargo)
        {
            TMPallet pallet = AddOrModify(prefab, position, angle);
            pallet.Prefab = prefab;
            pallet.Enabled = enabled;
            pallet.Cargo = cargo;
            return pallet.Id;
        }
    }
}
