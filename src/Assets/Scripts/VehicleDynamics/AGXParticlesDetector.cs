/*
 * Holds a DeformableTerrain and a detecting flag; assigning the terrain switches detection on, and
 * nothing here switches it off.
 */
using UnityEngine;

public class AGXParticlesDetector : MonoBehaviour
{
    public bool IsDetecting { get; private set; }

    public void InitParticlesDetector()
    {
        IsDetecting = true;
    }

    public AGXUnity.Model.DeformableTerrain Terrain { get; private set; }

    public void SetDeformableTerrain(AGXUnity.Model.DeformableTerrain terrain)
    {
        Terrain = terrain;
        InitParticlesDetector();
    }
}
