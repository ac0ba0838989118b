/*
 * Component, one per GameObject, that gives BasePalletDescriptor the wrapped variant's inherited
 * prefab name and a literal TM placeholder name.
 */
using Tellador.DynamicObject.Descriptors;
using UnityEngine;

namespace TellaDor.Cargo
{
    [DisallowMultipleComponent]
    public class PalletPackagesMergedHeavyWrappedDescriptor: BasePalletDescriptor
    {
        public override string PrefabName => PALLET_HEAVY_MERGEDBOXES_WRAPPED_NAME;
        public override string TMPlaceholderName => "Pallet Of Packages (Merged) (Heavy Weight)_TM";
    }
}
