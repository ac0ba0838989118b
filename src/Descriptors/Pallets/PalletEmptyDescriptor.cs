/*
 * Descriptor for the empty pallet that returns the inherited PALLETAGX constants as its prefab and
 * TM placeholder names.
 */
using Tellador.DynamicObject.Descriptors;
using UnityEngine;

namespace TellaDor.Cargo
{
    [DisallowMultipleComponent]
    public class PalletEmptyDescriptor : BasePalletDescriptor
    {
        public override string PrefabName { get => PALLETAGX_NAME; }

        public override string TMPlaceholderName { get => PALLETAGX_NAME_TM; }
    }
}
