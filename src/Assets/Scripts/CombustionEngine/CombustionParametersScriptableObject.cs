/*
 * A Unity asset, created from the Vehicle/Combustion Parameters menu, that holds engine values
 * editable in the inspector. GetParameters copies the three values into a new
 * CombustionEngineParameters on each call, so later asset edits leave earlier results unchanged;
 * its other members keep their defaults.
 */
using agxDriveTrain;
using UnityEngine;

[CreateAssetMenu(fileName = "CombustionParameters", menuName = "Vehicle/Combustion Parameters")]
public class CombustionParametersScriptableObject : ScriptableObject
{
    [Tooltip("Engine speed at idle (rpm)")]
    public double idleRPM = 800;

    [Tooltip("Engine speed of greatest power (rpm)")]
    public double maxPowerRPM = 2200;

    [Tooltip("Swept volume of the cylinders (m3)")]
    public double displacementVolume = 0.012;

    public CombustionEngineParameters GetParameters()
    {
        return new CombustionEngineParameters
        {
            idleRPM = idleRPM,
            maxPowerRPM = maxPowerRPM,
            displacementVolume = displacementVolume,
        };
    }
}
