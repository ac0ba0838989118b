/*
 * Pallet descriptor for boxed bottles that returns the inherited constants as its prefab name and
 * TM placeholder name.
 */
using Tellador.DynamicObject.Descriptors;
using UnityEngine;

namespace TellaDor.Cargo
{
    [DisallowMultipleComponent]
    public class PalletBoxBottlesDescriptor : BasePalletDescriptor
    {
        public override string PrefabName { get => PALLET_BOX_BOTTLES_NAME; }

        public override string TMPlaceholderName { get => PALLET_BOX_BOTTLES_NAME_TM; }
    }
}
