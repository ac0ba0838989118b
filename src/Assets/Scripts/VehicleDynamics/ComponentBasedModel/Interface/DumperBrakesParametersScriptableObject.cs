/*
 * ScriptableObject holding tuning numbers for dumper brakes: ambient and threshold temperatures,
 * heating and cooling coefficients, load and slope multipliers, and the ARC RPM limits. All stay
 * zero until set in the asset.
 */
using UnityEngine;

namespace VehicleDynamics
{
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
