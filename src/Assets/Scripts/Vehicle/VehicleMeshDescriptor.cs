using UnityEngine;

/// <summary>The meshes of a machine's model: the main one gives the machine's size.</summary>
public class VehicleMeshDescriptor : MonoBehaviour
{
    public SkinnedMeshRenderer mainSkinnedMesh;
}
