/*
 * Crane descriptor whose prefab name is the inherited Crane_ConcretePipe constant; it has no TM
 * placeholder override.
 */
using Tellador.DynamicObject.Descriptors;
using UnityEngine;

namespace TellaDor.Cargo
{
    [DisallowMultipleComponent]
    public class ConcretePipeDescriptor : BaseCraneDynamicObjectDescriptor
    {
        public override string PrefabName { get => Crane_ConcretePipe; }
    }
}
