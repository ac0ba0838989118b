/*
 * Writes a steering value into the vehicle's steer input channel, clamped to -1..1 and scaled to
 * an integer, so 0.5 becomes 5000 and 1.7 becomes 10000.
 */
using UnityEngine;
using VehiclePhysics;

public class JALTALOR_VPWheelDeviceInput : VehicleBehaviour
{
    public int deviceIndex;

    public void SetInput(float steerWheel)
    {
        if (vehicle != null)
            vehicle.data.Set(Channel.Input, InputData.Steer, Mathf.RoundToInt(Mathf.Clamp(steerWheel, -1f, 1f) * 10000f));
    }
}
