/*
 * Single-instance pallet descriptor component supplying BasePalletDescriptor with the wrapped
 * normal-weight inherited prefab name and a literal TM placeholder name.
 */
using Tellador.DynamicObject.Descriptors;
using UnityEngine;

namespace TellaDor.Cargo
{
    [DisallowMultipleComponent]
    public class PalletPackagesMergedNormalWrappedDescriptor : BasePalletDescriptor
    {
        public override string PrefabName => PALLET_NORMAL_MERGEDBOXES_WRAPPED_NAME;
        public override string TMPlaceholderName => "Pallet Of Packages (Merged) (Normal Weight)_TM";
    }
}
