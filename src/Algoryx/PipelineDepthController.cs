using AGXUnity.Model;
using TellaDor.Services;
using UnityEngine;

/// <summary>
/// A pipeline buried in deformable terrain, an AGX asset of the training manager: the soil in its box, over the pipe, is
/// what the trainee digs out to uncover it. It measures the soil that the box holds against what it held at the start.
/// </summary>
public class PipelineDepthController : MonoBehaviour, IDitch
{
    /// <summary>The soil's density (kg/m3).</summary>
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

    /// <summary>The soil in the box: the box's volume, as no shovel takes soil out of the terrain here (no contacts).</summary>
    private double SoilVolume()
    {
        BoxCollider box = GetComponent<BoxCollider>();
        if (terrain == null || box == null)
        {
            return 0;
        }
        Vector3 size = Vector3.Scale(box.size, transform.lossyScale);
        return size.x * size.y * size.z;
    }

    public double GetMovedVolume() => initialSubmergedVolume - SoilVolume();

    public double GetMovedMass() => GetMovedVolume() * soilDensity;

    public double GetUncoveredPercentaje() => initialSubmergedVolume > 0 ? 100 * GetMovedVolume() / initialSubmergedVolume : 0;

    public void ChangeVisibility(bool visible)
    {
        foreach (Renderer renderer in GetComponentsInChildren<Renderer>(true))
        {
            renderer.enabled = visible;
        }
    }
}
