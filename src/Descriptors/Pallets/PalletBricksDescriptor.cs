/*
 * Crane descriptor, not a pallet descriptor, whose prefab name is the inherited Crane_PalletBricks
 * constant.
 */
using Tellador.DynamicObject.Descriptors;
using UnityEngine;

namespace TellaDor.Cargo
{
    [DisallowMultipleComponent]
    public class PalletBricksDescriptor : BaseCraneDynamicObjectDescriptor
    {
        public override string PrefabName { get => Crane_PalletBricks; }
    }
}
