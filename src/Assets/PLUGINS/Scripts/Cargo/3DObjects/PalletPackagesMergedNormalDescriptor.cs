/*
 * Single-instance pallet descriptor component supplying BasePalletDescriptor with an inherited
 * prefab name and a literal normal-weight TM placeholder name.
 */
using Tellador.DynamicObject.Descriptors;
using UnityEngine;

namespace TellaDor.Cargo
{
    [DisallowMultipleComponent]
    public class PalletPackagesMergedNormalDescriptor : BasePalletDescriptor
    {
        public override string PrefabName => PALLET_NORMAL_MERGEDBOXES_NAME;
        public override string TMPlaceholderName => "Pallet Of Packages (Merged) (Normal Weight)_TM";
    }
}
