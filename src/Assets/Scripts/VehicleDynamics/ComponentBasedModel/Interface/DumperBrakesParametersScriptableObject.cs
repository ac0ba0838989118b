using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// The parameters of a dumper's brakes: the oil temperatures of each level (low, normal, critical, super critical),
    /// how the brakes heat and cool, and the automatic retarder control.
    /// </summary>
    public class DumperBrakesParametersScriptableObject : ScriptableObject
    {
        public float atmosphereTemperature;
        public float tempBaja;
        public float tempNormal;
        public float tempCritical;
        public float tempSuperCritical;

        public float brakeHeatingCoefficient;
        public float brakeCoolingCoefficient;
        public float brakeRedZonerMultiplier;
        public float coolingRPMReference;
        public float loadMultiplier;
        public float inclinationMultiplier;
        public float minSlopeToHeatinBrakes;

        public float minRPMForARC;
        public float maxDifRPMForARC;
        public float brakeRetarderModifier;
    }
}
