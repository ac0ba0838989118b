/*
 * Networks the poses of the AGX rigid bodies under this object. NetStart starts a coroutine that
 * waits until the native AGX bodies exist, then snapshots them into AGXRigidbodyData entries. From
 * then on, the authority client reads native positions and rotations on each NetUpdate and sends
 * them by Command to the server. The server stores them and relays them by ClientRpc, and
 * non-server clients write them into their native bodies. On disable, while connected, it sends a
 * far-off position for every body. The data array is matched index by index with agxRigidbodies.
 */
using System;
using AGXUnity.Utils;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class AGXKinematicRigidbodySync : NetAuthorityBehaviour
{
    /// <summary>
    /// Pairs an AGX body with its last synced pose, seeded from the native body at construction and
    /// converted to Unity's handedness.
    /// </summary>
    [Serializable]
    public class AGXRigidbodyData
    {
        public AGXUnity.RigidBody agxRb;
        public Vector3 syncPosition;
        public Quaternion syncRotation;

        public AGXRigidbodyData(AGXUnity.RigidBody rigidBody)
        {
            this.agxRb = rigidBody;
            this.syncPosition = agxRb.Native.getPosition().ToHandedVector3();
            this.syncRotation = agxRb.Native.getRotation().ToHandedQuaternion();
        }
    }

    AGXRigidbodyData[] agxRigidbodiesData;
    public AGXUnity.RigidBody[] agxRigidbodies;
    public float lerpRate = 50f;
    private bool _dependenciesUpdated = false;

    /// <summary>
    /// SendUnusedPosition sends this position for every body.
    /// </summary>
    private Vector3 unusedPosition = new Vector3(50000, 50000, 50000);

    protected override void NetStart()
    {
        StartCoroutine(GetRigidBodyNative());
    }

    void StartWithDependencies()
    {
        agxRigidbodiesData = new AGXRigidbodyData[agxRigidbodies.Length];

        for (int i = 0; i < agxRigidbodies.Length; i++)
        {
            agxRigidbodiesData[i] = new AGXRigidbodyData(agxRigidbodies[i]);
        }

        _dependenciesUpdated = true;
    }

    IEnumerator GetRigidBodyNative()
    {
        // Only the first body's Native is polled, once per frame, before snapshots are taken for
        // all bodies.
        while (agxRigidbodies[0].Native == null)
        {
            yield return new WaitForEndOfFrame();
        }
        StartWithDependencies();
    }

    protected override void NetUpdate()
    {
        // Nothing is sent until StartWithDependencies has built the data array.
        if (!_dependenciesUpdated)
            return;

        if (hasAuthority)
        {
            TransmitData();
        }
    }

    void TransmitData()
    {
        Vector3[] positions = new Vector3[agxRigidbodiesData.Length];
        Quaternion[] rotations = new Quaternion[agxRigidbodiesData.Length];

        for (int i = 0; i < agxRigidbodiesData.Length; i++)
        {
            positions[i] = agxRigidbodiesData[i].agxRb.Native.getPosition().ToHandedVector3();
            rotations[i] = agxRigidbodiesData[i].agxRb.Native.getRotation().ToHandedQuaternion();
        }

        CmdSendAGXRigidbodyData(positions, rotations);
    }

    [Command]
    void CmdSendAGXRigidbodyData(Vector3[] positions, Quaternion[] rotations)
    {
        // Drops messages that have null arrays or fewer entries than this object has bodies; extra
        // entries are ignored.
        if (!HasDataForAllRigidbodies(positions, rotations))
            return;

        for (int i = 0; i < agxRigidbodiesData.Length; i++)
        {
            agxRigidbodiesData[i].syncPosition = positions[i];
            agxRigidbodiesData[i].syncRotation = rotations[i];
        }
        // The server stores the pose and then relays it, so every client receives the same arrays.
        RpcUpdateAGXRigidbodyData(positions, rotations);
    }

    [ClientRpc]
    void RpcUpdateAGXRigidbodyData(Vector3[] positions, Quaternion[] rotations)
    {
        if (!HasDataForAllRigidbodies(positions, rotations))
            return;

        for (int i = 0; i < agxRigidbodiesData.Length; i++)
        {
            agxRigidbodiesData[i].syncPosition = positions[i];
            agxRigidbodiesData[i].syncRotation = rotations[i];
        }

        LerpAGXRigidbodyData();
    }

    private bool HasDataForAllRigidbodies(Vector3[] positions, Quaternion[] rotations)
    {
        return agxRigidbodiesData != null
            && positions != null && rotations != null
            && positions.Length >= agxRigidbodiesData.Length
            && rotations.Length >= agxRigidbodiesData.Length;
    }

    void LerpAGXRigidbodyData()
    {
        //Lerp rigidbodies
        if (!isServer)
        {
            foreach (AGXRigidbodyData agxRigidbodyData in agxRigidbodiesData)
            {
                //Interpolate or not
                if (lerpRate == 0)
                {
                    agxRigidbodyData.agxRb.Native.setPosition((Vector3.Lerp(agxRigidbodyData.agxRb.Native.getPosition().ToHandedVector3(), agxRigidbodyData.syncPosition, Time.deltaTime * 50f)).ToHandedVec3());
                    agxRigidbodyData.agxRb.Native.setRotation(Quaternion.Lerp(agxRigidbodyData.agxRb.Native.getRotation().ToHandedQuaternion(), agxRigidbodyData.syncRotation, Time.deltaTime * 50f).ToHandedQuat());
                }
                else
                {
                    agxRigidbodyData.agxRb.Native.setPosition(agxRigidbodyData.syncPosition.ToHandedVec3());
                    agxRigidbodyData.agxRb.Native.setRotation(agxRigidbodyData.syncRotation.ToHandedQuat());
                }
            }
        }
    }

    protected void OnDisable()
    {
        // Sends the far-off pose only while the network connection is up.
        if (NetService != null && NetService.IsConnected())
            SendUnusedPosition(Time.unscaledTime);
    }

    public void SendUnusedPosition(float timeStamp)
    {
        // Requires the data array built by StartWithDependencies.
        Vector3[] positions = new Vector3[agxRigidbodiesData.Length];
        Quaternion[] rotations = new Quaternion[agxRigidbodiesData.Length];

        for (int i = 0; i < agxRigidbodiesData.Length; i++)
        {
            positions[i] = unusedPosition;
            // Each body keeps its current rotation; only its position is replaced.
            rotations[i] = agxRigidbodiesData[i].agxRb.Native.getRotation().ToHandedQuaternion();
        }

        CmdSendAGXRigidbodyData(positions, rotations);
    }

    protected override bool ShouldAddBehaviour()
    {
        return agxRigidbodies.Length > 0;
    }

    protected override void AddBehaviourToGameObject()
    {
        // Collects every AGX body on this object and its children.
        agxRigidbodies = GetComponentsInChildren<AGXUnity.RigidBody>();
    }

    protected override void DefaultConfiguration()
    {
        sendRate = 10;
    }
}
