/*
 * Mirrors wheel rotations from the client that has authority over a vehicle to the other clients.
 * On each NetUpdate a subclass sends one command per wheel and then a finish command, both through
 * the public wrappers, and the server relays each as a client RPC. Other clients buffer the
 * per-wheel rotations by index. They apply them to the graphic wheels only when the finish
 * arrives, then empty the buffer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public abstract class VehicleWheelSync : NetAuthorityBehaviour
{
    [Serializable]
    public class WheelPair
    {
        public Transform graphicWheel;
        public MonoBehaviour physicWheel;
    }

    public List<WheelPair> wheels = new List<WheelPair>();

    /// <summary>
    /// Rotations received since the last finish, keyed by wheel index; a later value for the same
    /// index replaces the earlier one.
    /// </summary>
    private readonly Dictionary<int, Quaternion> received = new Dictionary<int, Quaternion>();

    protected abstract void SendWheels(float timeStamp);

    protected override void AddBehaviourToGameObject()
    {
        foreach (Transform wheel in GetComponent<WheelsDescriptor>().GetAllTransformWheels())
        {
            // Pairs each wheel transform with the first VPWheelCollider below it, inactive ones
            // included; entries are appended to the list, which is not reset.
            wheels.Add(new WheelPair { graphicWheel = wheel, physicWheel = wheel.GetComponentInChildren<VehiclePhysics.VPWheelCollider>(true) });
        }
    }

    protected override void DefaultConfiguration()
    {
        sendRate = 6;
    }

    protected override void NetUpdate()
    {
        SendWheels(Time.timeSinceLevelLoad);
    }

    /// <summary>
    /// Public because subclasses cannot call the private command methods themselves.
    /// </summary>
    public void CallCmdSendWheel(int i, float angularPosition, float angularVelocity, float steerAngle)
    {
        CmdSendWheel(i, angularPosition, angularVelocity, steerAngle);
    }

    public void CallCmdFinishStream(float timeStamp)
    {
        CmdFinishStream(timeStamp);
    }

    [Command(channel = 4)]
    private void CmdSendWheel(int i, float angularPosition, float angularVelocity, float steerAngle)
    {
        // Only the angular position and the steer angle are relayed; the angular velocity is not
        // passed on.
        RpcReceiveWheel(i, angularPosition, steerAngle);
    }

    [Command(channel = 4)]
    private void CmdFinishStream(float timeStamp)
    {
        RpcFinishStream(timeStamp);
    }

    [ClientRpc(channel = 4)]
    private void RpcReceiveWheel(int i, float angularPosition, float steerAngle)
    {
        // The client with authority produced these values, so it ignores them.
        if (hasAuthority)
        {
            return;
        }

        // X gets the wheel's spin, converted from radians to degrees, and Y gets the steer angle
        // as given. For example, π and 30 give Euler(180, 30, 0).
        received[i] = Quaternion.Euler(angularPosition * Mathf.Rad2Deg, steerAngle, 0f);
    }

    [ClientRpc(channel = 4)]
    private void RpcFinishStream(float timeStamp)
    {
        if (hasAuthority)
        {
            return;
        }

        foreach (KeyValuePair<int, Quaternion> wheel in received)
        {
            // Indexes past the end of wheels are skipped, as are wheels whose graphic transform
            // ObjectUtil.IsNotNull rejects.
            if (wheel.Key < wheels.Count && ObjectUtil.IsNotNull(wheels[wheel.Key].graphicWheel))
            {
                wheels[wheel.Key].graphicWheel.localRotation = wheel.Value;
            }
        }

        received.Clear();
    }
}
