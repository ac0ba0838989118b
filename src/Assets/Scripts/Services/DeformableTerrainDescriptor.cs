/*
 * Links a deformable terrain to its Unity terrain collider, which is held in a public field.
 */
using UnityEngine;

namespace TellaDor.Services
{
    public class DeformableTerrainDescriptor : MonoBehaviour
    {
        public TerrainCollider TerrainCollider;
    }
}
