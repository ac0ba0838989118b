/*
 * Crane descriptor whose prefab name is the inherited Crane_Container constant, limited to one per
 * GameObject.
 */
using Tellador.DynamicObject.Descriptors;
using UnityEngine;

namespace TellaDor.Cargo
{
    [DisallowMultipleComponent]
    public class ContainerDescriptor : BaseCraneDynamicObjectDescriptor
    {
        public override string PrefabName
        {
            get => Crane_Container;
        }
    }
}
