using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>The contact of a machine's tool with a deformable terrain (AGXUnity.Model.DeformableTerrain, a height field that the tools deform).</summary>
    public class AGXCollisionWithTerrain : AGXCollisionWithHeightField
    {
        protected override bool IsGround(GameObject other) => other.GetComponentInParent<AGXUnity.Model.DeformableTerrain>() != null;
    }
}
