/*
 * On construction, points every scene terrain's collider at that terrain's own data. Terrains
 * without a TerrainCollider are skipped.
 */
using UnityEngine;

namespace TellaDor.Services.scene.Terrain
{
    public class TerrainManager
    {
        public TerrainManager(ILocalizationService localizationService, string scenery)
        {
            foreach (UnityEngine.Terrain terrain in Object.FindObjectsOfType<UnityEngine.Terrain>())
            {
                TerrainCollider collider = terrain.GetComponent<TerrainCollider>();
                if (collider != null)
                {
                    collider.terrainData = terrain.terrainData;
                }
            }
        }
    }
}
