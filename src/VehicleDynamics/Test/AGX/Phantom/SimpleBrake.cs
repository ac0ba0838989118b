/*
 * Scales a normalized brake input into a torque: 0.25 with the default maximum of 1000 gives 250,
 * and input outside 0..1 is not clamped.
 */
using UnityEngine;
using AGXUnity;
using agx;
using agxSDK;
using agxCollide;
using VehicleDynamics;

public class SimpleBrake
{
	[SerializeField]
    public float maxBrakeTorqueConfig { get; set; } = 1000f;

    public SimpleBrake()
    {
    }

    public float doBrake(float _normalizedBrakeApplied)
    {
        float brakeApplied = maxBrakeTorqueConfig * _normalizedBrakeApplied;

        return brakeApplied;
    }
}
