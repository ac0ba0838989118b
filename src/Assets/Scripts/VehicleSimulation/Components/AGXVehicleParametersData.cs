using AGXUnity;
using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>An AGX machine's parameters on the deformable terrain: the material that the terrain takes, and whether its trenches keep steeper walls.</summary>
    [CreateAssetMenu(fileName = "AGXVehicleParameters.asset", menuName = "Vehicles/AGX Vehicle Parameters")]
    public class AGXVehicleParametersData : ScriptableObject
    {
        public DeformableTerrainMaterial DeformableTerrainMaterial;
        public bool EnableMaterialTrenchProperties;
    }
}
