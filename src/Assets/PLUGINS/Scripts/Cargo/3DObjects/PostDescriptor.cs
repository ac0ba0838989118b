/*
 * Dynamic-object descriptor component, one per GameObject, reporting inherited members as its
 * prefab and TM placeholder names.
 */
using Tellador.DynamicObject.Descriptors;
using UnityEngine;

namespace TellaDor.Cargo
{
    [DisallowMultipleComponent]
    public class PostDescriptor : BaseDynamicObjectDescriptor
    {
        public override string PrefabName => POSTAGX_NAME;
        public override string TMPlaceholderName => POSTAGX_NAME_TM;

    }
}
