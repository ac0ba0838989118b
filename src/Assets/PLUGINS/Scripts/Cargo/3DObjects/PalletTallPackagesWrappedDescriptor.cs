/*
 * Pallet descriptor component, limited to one per GameObject, pairing the inherited tall wrapped
 * prefab name with a literal TM placeholder name for BasePalletDescriptor.
 */
using AGXUnity;
using Tellador.DynamicObject.Descriptors;
using UnityEngine;

namespace TellaDor.Cargo
{
    [DisallowMultipleComponent]
    public class PalletTallPackagesWrappedDescriptor : BasePalletDescriptor
    {
        public override string PrefabName => PALLET_TALL_WRAPPED_NAME;
        public override string TMPlaceholderName => "Pallet Of Packages Tall (Merged) (Heavy Weight) Wrapped_TM";
    }
}
