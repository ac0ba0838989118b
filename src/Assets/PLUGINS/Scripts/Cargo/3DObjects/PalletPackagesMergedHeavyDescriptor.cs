/*
 * Pallet descriptor component, at most one per GameObject, handing BasePalletDescriptor an
 * inherited prefab name and a literal TM placeholder name.
 */
using AGXUnity;
using AGXUnity.Rendering;
using Tellador.DynamicObject.Descriptors;
using UnityEngine;

namespace TellaDor.Cargo
{
    [DisallowMultipleComponent]
    public class PalletPackagesMergedHeavyDescriptor : BasePalletDescriptor
    {
        public override string PrefabName => PALLET_HEAVY_MERGEDBOXES_NAME;
        public override string TMPlaceholderName => "Pallet Of Packages (Merged) (Heavy Weight)_TM";
    }
}
