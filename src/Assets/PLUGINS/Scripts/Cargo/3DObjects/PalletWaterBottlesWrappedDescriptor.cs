/*
 * One-per-GameObject pallet descriptor component whose prefab and TM placeholder names for the
 * wrapped variant both come from inherited members.
 */
using Tellador.DynamicObject.Descriptors;
using UnityEngine;

namespace TellaDor.Cargo
{
    [DisallowMultipleComponent]
    public class PalletWaterBottlesWrappedDescriptor : BasePalletDescriptor
    {
        public override string PrefabName => PALLET_WATER_BOTTLES_WRAPPED_NAME;

        public override string TMPlaceholderName => PALLET_WATER_BOTTLES_WRAPPED_NAME_TM;
    }
}
