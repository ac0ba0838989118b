/*
 * Same contact flag, counting as ground any object carrying or under a DeformableTerrain.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public class AGXCollisionWithTerrain : AGXCollisionWithHeightField
    {
        protected override bool IsGround(GameObject other) => other.GetComponentInParent<AGXUnity.Model.DeformableTerrain>() != null;
    }
}
