using UnityEngine;
using VehiclePhysics;

/// <summary>
/// The steering-wheel device (by its DirectInput index) that steers a Vehicle Physics Pro vehicle: the wheel's
/// position (-1 left to 1 right) goes to the vehicle's steer input.
/// </summary>
public class JALTALOR_VPWheelDeviceInput : VehicleBehaviour
{
    public int deviceIndex;

    public void SetInput(float steerWheel)
    {
        if (vehicle != null)
            vehicle.data.Set(Channel.Input, InputData.Steer, Mathf.RoundToInt(Mathf.Clamp(steerWheel, -1f, 1f) * 10000f));
    }
}
