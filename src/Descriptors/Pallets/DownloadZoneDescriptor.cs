/*
 * Crane descriptor whose prefab name is the inherited Crane_DownloadZone constant; it has no TM
 * placeholder override.
 */
using Tellador.DynamicObject.Descriptors;
using UnityEngine;

namespace TellaDor.Cargo
{
    [DisallowMultipleComponent]
    public class DownloadZoneDescriptor : BaseCraneDynamicObjectDescriptor
    {
        public override string PrefabName { get => Crane_DownloadZone; }
    }
}
