using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>The parts of a deformable terrain of the scenery: the collider of its ground.</summary>
    public class DeformableTerrainDescriptor : MonoBehaviour
    {
        public TerrainCollider TerrainCollider;
    }
}
