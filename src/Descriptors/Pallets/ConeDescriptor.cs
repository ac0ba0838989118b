/*
 * Dynamic-object descriptor for cones that returns the inherited CONEAGX constants as its prefab
 * name and TM placeholder name.
 */
using Tellador.DynamicObject.Descriptors;
using UnityEngine;

namespace TellaDor.Cargo
{
    [DisallowMultipleComponent]
    public class ConeDescriptor : BaseDynamicObjectDescriptor
    {
        public override string PrefabName { get => CONEAGX_NAME; }

        public override string TMPlaceholderName { get => CONEAGX_NAME_TM; }
    }
}
