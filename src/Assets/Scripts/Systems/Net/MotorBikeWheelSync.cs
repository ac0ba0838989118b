/*
 * Sends wheel state for motorbikes. Each physicWheel is cast to VPWheelCollider, and its index,
 * angular position and angular velocity are sent with a fixed 0 as the last argument. The stream
 * ends with the timestamp.
 */
using UnityEngine;
using UnityEngine.Networking;

using VehiclePhysics;

public class MotorBikeWheelSync : VehicleWheelSync
{
    #region Implemented methods
    protected override void SendWheels(float timeStamp)
    {
        for (int i = 0; i < wheels.Count; i++)
        {
            VPWheelCollider wheelCollider = wheels[i].physicWheel as VPWheelCollider;
            CallCmdSendWheel(
                i,
                wheelCollider.angularPosition,
                wheelCollider.angularVelocity,
                0);
        }

        CallCmdFinishStream(timeStamp);
    }
    #endregion


    protected override bool ShouldAddBehaviour()
    {
        return ObjectUtil.IsNotNull(GetComponent<MotorbikeWheelDescriptor>());
    }
}
