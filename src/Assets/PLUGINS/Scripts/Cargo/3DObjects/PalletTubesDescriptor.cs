/*
 * Pallet descriptor component, one per GameObject, taking both its prefab and TM placeholder names
 * from inherited members.
 */
using Tellador.DynamicObject.Descriptors;
using UnityEngine;

namespace TellaDor.Cargo
{
    [DisallowMultipleComponent]
    public class PalletTubesDescriptor : BasePalletDescriptor
    {
        public override string PrefabName => PALLET_TUBES_NAME;
        public override string TMPlaceholderName => PALLET_TUBES_NAME_TM;
    }
}
