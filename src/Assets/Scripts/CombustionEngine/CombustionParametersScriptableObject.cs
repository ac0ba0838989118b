using agxDriveTrain;
using UnityEngine;

/// <summary>
/// The parameters of a machine's combustion engine as an asset: idle speed, speed of greatest power and swept
/// volume. The AGX drivetrains build their engine from the parameters that it gives.
/// </summary>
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
