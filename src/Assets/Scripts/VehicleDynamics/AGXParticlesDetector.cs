using UnityEngine;

/// <summary>Detects the deformable terrain's soil particles inside the bucket or dump body that it sits on.</summary>
public class AGXParticlesDetector : MonoBehaviour
{
    public bool IsDetecting { get; private set; }

    public void InitParticlesDetector()
    {
        IsDetecting = true;
    }

    /// <summary>The terrain whose particles it detects.</summary>
    public AGXUnity.Model.DeformableTerrain Terrain { get; private set; }

    public void SetDeformableTerrain(AGXUnity.Model.DeformableTerrain terrain)
    {
        Terrain = terrain;
        InitParticlesDetector();
    }
}
