/*
 * Crane dynamic-object descriptor component, one per GameObject, overriding only the prefab name
 * with an inherited member.
 */
using Tellador.DynamicObject.Descriptors;
using UnityEngine;

namespace TellaDor.Cargo
{
    [DisallowMultipleComponent]
    public class SteelPlateDescriptor : BaseCraneDynamicObjectDescriptor
    {
        public override string PrefabName => Crane_SteelPlate;
    }
}
