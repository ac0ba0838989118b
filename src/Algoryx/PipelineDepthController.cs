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
