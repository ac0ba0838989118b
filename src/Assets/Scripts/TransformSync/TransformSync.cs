/*
 * Streams the poses of a list of transforms from the client with authority to all other clients
 * over UNet. Each NetUpdate sends one command per non-null transform and then a finish command.
 * The server relays each as a ClientRpc on the same channel. Receivers buffer poses by index and
 * apply them together when the finish call arrives.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class TransformSync : NetAuthorityBehaviour
{
    protected override bool ShouldAddBehaviour() => true;

    /// <summary>
    /// Poses are matched by list index, so every client needs the same transforms in the same
    /// order. Entry 0 travels in world space and the rest relative to this object.
    /// </summary>
    public List<SyncableTransfrom> transformsToSync = new List<SyncableTransfrom>();

    /// <summary>
    /// Keyed by index; a second pose for the same index before the finish call overwrites the
    /// first.
    /// </summary>
    private readonly Dictionary<int, (Vector3 position, Quaternion rotation)> received = new Dictionary<int, (Vector3 position, Quaternion rotation)>();

    protected override void AddBehaviourToGameObject()
    {
        transformsToSync.Add(new SyncableTransfrom(transform));
    }

    protected override void DefaultConfiguration()
    {
        sendRate = 10;
    }

    protected override void NetUpdate()
    {
        SendTransforms(Time.timeSinceLevelLoad);
    }

    public virtual void SendTransforms(float timeStamp, bool spawn = false)
    {
        for (int i = 0; i < transformsToSync.Count; i++)
        {
            Transform t = transformsToSync[i].transform;
            if (ObjectUtil.IsNotNull(t))
            {
                // With this object at (2, 0, 0) unrotated and unscaled, a child at world (5, 0, 0)
                // is sent as (3, 0, 0).
                CallCmdSendTransform(i, i == 0 ? t.position : transform.InverseTransformPoint(t.position),
                    i == 0 ? t.rotation : Quaternion.Inverse(transform.rotation) * t.rotation);
            }
        }

        CallCmdFinishStream(timeStamp, spawn);
    }

    public void CallCmdSendTransform(int i, Vector3 position, Quaternion rotation)
    {
        CmdSendTransform(i, position, rotation);
    }

    public void CallCmdFinishStream(float timeStamp, bool spawn)
    {
        CmdFinishStream(timeStamp, spawn);
    }

    [Command(channel = 4)]
    private void CmdSendTransform(int i, Vector3 position, Quaternion rotation)
    {
        RpcReceiveTransform(i, position, rotation);
    }

    [Command(channel = 4)]
    private void CmdFinishStream(float timeStamp, bool spawn)
    {
        RpcFinishStream(timeStamp, spawn);
    }

    [ClientRpc(channel = 4)]
    private void RpcReceiveTransform(int i, Vector3 position, Quaternion rotation)
    {
        // The sender gets its own stream back and ignores it.
        if (hasAuthority)
        {
            return;
        }

        received[i] = (position, rotation);
    }

    [ClientRpc(channel = 4)]
    private void RpcFinishStream(float timeStamp, bool spawn)
    {
        if (hasAuthority)
        {
            return;
        }

        foreach (KeyValuePair<int, (Vector3 position, Quaternion rotation)> pose in received)
        {
            // Indices past the local list, or pointing at a destroyed transform, are skipped.
            if (pose.Key >= transformsToSync.Count || ObjectUtil.IsNull(transformsToSync[pose.Key].transform))
            {
                continue;
            }

            Transform t = transformsToSync[pose.Key].transform;
            // The inverse of the sending step: local poses are turned back into world space
            // through this object's current transform.
            t.position = pose.Key == 0 ? pose.Value.position : transform.TransformPoint(pose.Value.position);
            t.rotation = pose.Key == 0 ? pose.Value.rotation : transform.rotation * pose.Value.rotation;
        }

        // Cleared so the next finish call applies only poses sent since.
        received.Clear();
    }
}
