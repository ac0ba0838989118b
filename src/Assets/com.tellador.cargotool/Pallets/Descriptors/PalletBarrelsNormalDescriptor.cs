/*
 * Pallet descriptor for normal barrels that returns the inherited constants as its prefab name and
 * its TM placeholder name.
 */
using Tellador.DynamicObject.Descriptors;
using UnityEngine;

namespace TellaDor.Cargo
{
    [DisallowMultipleComponent]

    public class PalletBarrelsNormalDescriptor : BasePalletDescriptor
    {
        public override string PrefabName { get => PALLET_NORMAL_BARRELS_NAME; }

        public override string TMPlaceholderName { get => PALLET_NORMAL_BARRELS_NAME_TM; }
    }
}
