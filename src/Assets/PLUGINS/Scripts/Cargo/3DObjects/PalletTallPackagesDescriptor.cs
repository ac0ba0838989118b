/*
 * Single-instance pallet descriptor component that pairs the inherited tall prefab name with a
 * literal TM placeholder name for BasePalletDescriptor.
 */
using Tellador.DynamicObject.Descriptors;
using UnityEngine;

namespace TellaDor.Cargo
{
    [DisallowMultipleComponent]
    public class PalletTallPackagesDescriptor : BasePalletDescriptor
    {
        public override string PrefabName => PALLET_TALL_NAME;
        public override string TMPlaceholderName => "Pallet Of Packages Tall (Merged) (Heavy Weight) Wrapped_TM";
    }
}
