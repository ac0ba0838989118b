/*
 * Asset, created from the Vehicles menu, that holds an AGX deformable terrain material and a
 * trench-properties flag.
 */
using AGXUnity;
using UnityEngine;

namespace VehicleDynamics
{
    [CreateAssetMenu(fileName = "AGXVehicleParameters.asset", menuName = "Vehicles/AGX Vehicle Parameters")]
    public class AGXVehicleParametersData : ScriptableObject
    {
        public DeformableTerrainMaterial DeformableTerrainMaterial;
        public bool EnableMaterialTrenchProperties;
    }
}
