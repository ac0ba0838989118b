/*
 * Pallet descriptor that returns the inherited PALLET_SPLIT_8BOXES constants as its prefab name
 * and TM placeholder name.
 */
using Tellador.DynamicObject.Descriptors;
using UnityEngine;

namespace TellaDor.Cargo
{
    [DisallowMultipleComponent]
    public class Pallet8PackagesDescriptor : BasePalletDescriptor
    {
        public override string PrefabName { get => PALLET_SPLIT_8BOXES_NAME; }

        public override string TMPlaceholderName { get => PALLET_SPLIT_8BOXES_NAME_TM; }
    }
}
