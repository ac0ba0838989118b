/*
 * Holds a vehicle's Light components grouped by function, plus a blink interval and an automatic
 * rotary-light flag, for other components to read. The arrays are public fields filled in the
 * inspector. Each read-only property returns the same array reference, so edits made through
 * either one affect the same lights. Vehicle is a plain settable link to the mesh descriptor.
 */
using UnityEngine;

public class VehicleLightsDescriptor : MonoBehaviour
{
    [SerializeField] private bool _automaticRotaryLight;

    public Light[] positionLights;
    public Light[] beamLights;
    public Light[] fullBeamLights;
    public Light[] rearFogLights;
    public Light[] frontFogLights;
    public Light[] leftBlinkerLights;
    public Light[] rightBlinkerLights;
    public Light[] rearGearLights;
    public Light[] brakeLights;
    public Light[] rearEmergencyLights;
    public Light[] rotatingLights;
    public Light[] frontWorkLights;
    public Light[] backWorkLights;
    /// <summary>
    /// Unlike the other groups, CabinLights has no read-only property and is read through the field
    /// itself.
    /// </summary>
    public Light[] CabinLights;

    private VehicleMeshDescriptor vehicle;
    public VehicleMeshDescriptor Vehicle { get => vehicle; set => vehicle = value; }

    public Light[] PositionLights => positionLights;
    public Light[] BeamLights => beamLights;
    public Light[] FullBeamLights => fullBeamLights;
    public Light[] RearFogLights => rearFogLights;
    public Light[] FrontFogLights => frontFogLights;
    public Light[] LeftBlinkerLights => leftBlinkerLights;
    public Light[] RightBlinkerLights => rightBlinkerLights;
    public Light[] RearGearLights => rearGearLights;
    public Light[] BrakeLights => brakeLights;
    public Light[] RearEmergencyLights => rearEmergencyLights;
    public Light[] RotatingLights => rotatingLights;
    public Light[] FrontWorkLights => frontWorkLights;
    public Light[] BackWorkLights => backWorkLights;

    public float BlinkTime => blinkTime;
    public float blinkTime = 0.5f;

    public bool AutomaticRotaryLight => _automaticRotaryLight;
}
