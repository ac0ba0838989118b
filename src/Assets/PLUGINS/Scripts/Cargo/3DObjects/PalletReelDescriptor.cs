/*
 * Single-instance pallet descriptor component whose prefab and TM placeholder names both come from
 * inherited members.
 */
using Tellador.DynamicObject.Descriptors;
using UnityEngine;

namespace TellaDor.Cargo
{
    [DisallowMultipleComponent]
    public class PalletReelDescriptor : BasePalletDescriptor
    {
        public override string PrefabName => PALLET_REEL_NAME;
        public override string TMPlaceholderName => PALLET_REEL_NAME_TM;
    }
}
