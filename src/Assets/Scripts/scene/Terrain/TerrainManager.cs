using UnityEngine;

namespace TellaDor.Services.scene.Terrain
{
    /// <summary>The scenery's terrains: each terrain's collider takes the terrain's data, as a scenery loaded from a bundle needs.</summary>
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
