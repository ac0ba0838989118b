/*
 * Pallet descriptor for heavy barrels that returns the inherited constants as its prefab name and
 * TM placeholder name.
 */
using Tellador.DynamicObject.Descriptors;
using UnityEngine;

namespace TellaDor.Cargo
{
    [DisallowMultipleComponent]
    public class PalletBarrelsHeavyDescriptor : BasePalletDescriptor
    {
        public override string PrefabName { get => PALLET_HEAVY_BARRELS_NAME; }

        public override string TMPlaceholderName { get => PALLET_HEAVY_BARRELS_NAME_TM; }
    }
}
