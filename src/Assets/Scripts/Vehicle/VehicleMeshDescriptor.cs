using UnityEngine;

/// <summary>The meshes of a machine's model: the main one gives the machine's size; the main renderers show its lights.</summary>
public class VehicleMeshDescriptor : MonoBehaviour
{
    public Renderer[] MainMeshes;
    public SkinnedMeshRenderer mainSkinnedMesh;
}
