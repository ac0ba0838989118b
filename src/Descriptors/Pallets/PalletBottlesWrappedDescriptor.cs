/*
 * Pallet descriptor for wrapped bottles that returns the inherited constants as its prefab name
 * and its TM placeholder name.
 */
using Tellador.DynamicObject.Descriptors;
using UnityEngine;

namespace TellaDor.Cargo
{
    [DisallowMultipleComponent]
    public class PalletBottlesWrappedDescriptor : BasePalletDescriptor
    {
        public override string PrefabName
        {
            get => PALLET_BOTTLES_WRAPPED_NAME;
        }
        public override string TMPlaceholderName { get => PALLET_BOTTLES_WRAPPED_NAME_TM; }
    }
}
