using UnityEngine;

/// <summary>The meshes of a vehicle's body: its main renderers and its skinned mesh.</summary>
public class VehicleMeshDescriptor : MonoBehaviour
{
    public Renderer[] MainMeshes;
    public SkinnedMeshRenderer mainSkinnedMesh;
}
