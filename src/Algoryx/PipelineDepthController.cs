/*
 * Measures the soil that fills this object's box collider on a deformable terrain and reports how
 * much of it has been removed. InitializeDitch must run first: it stores the terrain and records
 * the starting volume and mass. Each later reading samples the heightmap again and subtracts the
 * result from that start.
 */
using AGXUnity.Model;
using TellaDor.Services;
using UnityEngine;

public class PipelineDepthController : MonoBehaviour, IDitch
{
    public float soilDensity = 1600f;

    private DeformableTerrain terrain;

    public string ID => name;
    public double initialSubmergedMass { get; private set; }
    public double initialSubmergedVolume { get; private set; }

    public void InitializeDitch(DeformableTerrain deformableTerrain)
    {
        terrain = deformableTerrain;
        initialSubmergedVolume = SoilVolume();
        initialSubmergedMass = initialSubmergedVolume * soilDensity;
    }

    private double SoilVolume()
    {
        BoxCollider box = GetComponent<BoxCollider>();
        if (terrain == null || box == null)
        {
            return 0;
        }
        Terrain unityTerrain = terrain.GetComponent<Terrain>();
        if (unityTerrain == null)
        {
            return 0;
        }
        Bounds bounds = box.bounds;
        Vector3 cell = unityTerrain.terrainData.heightmapScale;
        double volume = 0;
        // Samples the terrain at the centre of each heightmap cell across the box's footprint.
        // Each cell adds only the soil between the box's bottom and top, so a 1 m by 1 m cell
        // whose surface is 0.4 m above the bottom adds 0.4 m³.
        for (float x = bounds.min.x + cell.x * 0.5f; x < bounds.max.x; x += cell.x)
        {
            for (float z = bounds.min.z + cell.z * 0.5f; z < bounds.max.z; z += cell.z)
            {
                float height = unityTerrain.SampleHeight(new Vector3(x, 0f, z)) + unityTerrain.GetPosition().y;
                float filled = Mathf.Clamp(height, bounds.min.y, bounds.max.y) - bounds.min.y;
                volume += (double)filled * cell.x * cell.z;
            }
        }
        return volume;
    }

    public double GetMovedVolume() => initialSubmergedVolume - SoilVolume();

    public double GetMovedMass() => GetMovedVolume() * soilDensity;

    /// <summary>
    /// Returns 0 when the box started empty, so there is no division by zero.
    /// </summary>
    public double GetUncoveredPercentaje() => initialSubmergedVolume > 0 ? 100 * GetMovedVolume() / initialSubmergedVolume : 0;

    public void ChangeVisibility(bool visible)
    {
        foreach (Renderer renderer in GetComponentsInChildren<Renderer>(true))
        {
            renderer.enabled = visible;
        }
    }
}
