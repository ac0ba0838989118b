/*
 * Keeps a set of AGX rigid bodies matched across the network by sending each body's position,
 * rotation, linear velocity and angular velocity. A coroutine waits for the native bodies, then
 * builds one AGXRigidbodyData per body and sets _dependenciesUpdated. After that, each net update
 * on the side with authority reads the live native state and sends it to the server with a
 * command. The server stores the values and relays them by client RPC. Clients without authority
 * store them and write them into their own native bodies.
 */
using AGXUnity;
using AGXUnity.Utils;
using UnityEngine;
using UnityEngine.Networking;

public class AGXMultiRigidbodySync : NetAuthorityBehaviour
{
    /// <summary>
    /// Pairs a body with its last synced state. The constructor seeds that state from the body's
    /// native values, converted with the ToHanded helpers, so the fields hold valid data before any
    /// message arrives.
    /// </summary>
    [System.Serializable]
    public class AGXRigidbodyData
    {
        public RigidBody agxRb;
        public Vector3 syncPosition;
        public Quaternion syncRotation;
        public Vector3 syncLinearVelocity;
        public Vector3 syncAngularVelocity;

        public AGXRigidbodyData(RigidBody rigidBody)
        {
            agxRb = rigidBody;
            syncPosition = agxRb.Native.getPosition().ToHandedVector3();
            syncRotation = agxRb.Native.getRotation().ToHandedQuaternion();
            syncLinearVelocity = agxRb.Native.getVelocity().ToHandedVector3();
            syncAngularVelocity = agxRb.Native.getAngularVelocity().ToHandedVector3();
        }
    }

    /// <summary>
    /// Built in the same order as agxRigidbodies, so index i in every message array refers to
    /// agxRigidbodies[i]. It stays null until StartWithDependencies runs.
    /// </summary>
    private AGXRigidbodyData[] agxRigidbodiesData;

    public RigidBody[] agxRigidbodies;

    /// <summary>
    /// NetUpdate returns early while this is false, so TransmitData never reads the array before it
    /// exists.
    /// </summary>
    private bool _dependenciesUpdated;

    protected override void NetStart()
    {
        StartCoroutine(GetRigidBodyNative());
    }

    private void StartWithDependencies()
    {
        agxRigidbodiesData = new AGXRigidbodyData[agxRigidbodies.Length];
        for (int i = 0; i < agxRigidbodies.Length; i++)
            agxRigidbodiesData[i] = new AGXRigidbodyData(agxRigidbodies[i]);

        _dependenciesUpdated = true;
    }

    /// <summary>
    /// Polls at the end of each frame until the first body's Native is non-null, then builds the
    /// data array. No other body is checked.
    /// </summary>
    System.Collections.IEnumerator GetRigidBodyNative()
    {
        while (agxRigidbodies[0].Native == null)
            yield return new WaitForEndOfFrame();

        StartWithDependencies();
    }

    protected override void NetUpdate()
    {
        if (!_dependenciesUpdated)
            return;

        if (hasAuthority)
            TransmitData();
    }

    /// <summary>
    /// Reads the live native state rather than the stored sync fields, and packs it into four
    /// parallel arrays of equal length.
    /// </summary>
    private void TransmitData()
    {
        Vector3[] positions = new Vector3[agxRigidbodiesData.Length];
        Quaternion[] rotations = new Quaternion[agxRigidbodiesData.Length];
        Vector3[] linearVelocities = new Vector3[agxRigidbodiesData.Length];
        Vector3[] angularVelocities = new Vector3[agxRigidbodiesData.Length];

        for (int i = 0; i < agxRigidbodiesData.Length; i++)
        {
            positions[i] = agxRigidbodiesData[i].agxRb.Native.getPosition().ToHandedVector3();
            rotations[i] = agxRigidbodiesData[i].agxRb.Native.getRotation().ToHandedQuaternion();
            linearVelocities[i] = agxRigidbodiesData[i].agxRb.Native.getVelocity().ToHandedVector3();
            angularVelocities[i] = agxRigidbodiesData[i].agxRb.Native.getAngularVelocity().ToHandedVector3();
        }
        
        CmdSendAGXRigidbodyData(positions, rotations, linearVelocities, angularVelocities);
    }

    [Command]
    void CmdSendAGXRigidbodyData(Vector3[] positions, Quaternion[] rotations, Vector3[] linearVelocities, Vector3[] angularVelocities)
    {
        if (!MatchesBodyCount(positions, rotations, linearVelocities, angularVelocities))
            return;

        for(int i = 0; i < agxRigidbodiesData.Length; i++)
        {
            agxRigidbodiesData[i].syncPosition = positions[i];
            agxRigidbodiesData[i].syncRotation = rotations[i];
            agxRigidbodiesData[i].syncLinearVelocity = linearVelocities[i];
            agxRigidbodiesData[i].syncAngularVelocity = angularVelocities[i];
        }
        
        RpcUpdateAGXRigidbodyData(positions, rotations, linearVelocities, angularVelocities);
    }

    [ClientRpc]
    void RpcUpdateAGXRigidbodyData(Vector3[] positions, Quaternion[] rotations, Vector3[] linearVelocities, Vector3[] angularVelocities)
    {
        // The authority side produced these values from its own simulation, so it skips them
        // rather than overwrite its bodies with a copy of its own state.
        if (hasAuthority)
            return;

        if (!MatchesBodyCount(positions, rotations, linearVelocities, angularVelocities))
            return;

        for (int i = 0; i < agxRigidbodiesData.Length; i++)
        {
            agxRigidbodiesData[i].syncPosition = positions[i];
            agxRigidbodiesData[i].syncRotation = rotations[i];
            agxRigidbodiesData[i].syncLinearVelocity = linearVelocities[i];
            agxRigidbodiesData[i].syncAngularVelocity = angularVelocities[i];
        }

        LerpAGXRigidbodyData();
    }

    /// <summary>
    /// Returns false if the data array is not built yet, or if any array is null or differs in
    /// length. For example, with 3 bodies a positions array of length 2 rejects the whole message.
    /// </summary>
    private bool MatchesBodyCount(Vector3[] positions, Quaternion[] rotations, Vector3[] linearVelocities, Vector3[] angularVelocities)
    {
        if (agxRigidbodiesData == null)
            return false;

        int count = agxRigidbodiesData.Length;
        return positions != null && positions.Length == count
            && rotations != null && rotations.Length == count
            && linearVelocities != null && linearVelocities.Length == count
            && angularVelocities != null && angularVelocities.Length == count;
    }

    /// <summary>
    /// Writes each stored pose and velocity straight into the native body in one step, converting
    /// back with ToHandedVec3 and ToHandedQuat.
    /// </summary>
    private void LerpAGXRigidbodyData()
    {
        foreach (var agxRigidbodyData in agxRigidbodiesData)
        {
            
            agxRigidbodyData.agxRb.Native.setPosition(agxRigidbodyData.syncPosition.ToHandedVec3());
            agxRigidbodyData.agxRb.Native.setRotation(agxRigidbodyData.syncRotation.ToHandedQuat());
            agxRigidbodyData.agxRb.Native.setVelocity(agxRigidbodyData.syncLinearVelocity.ToHandedVec3());
            agxRigidbodyData.agxRb.Native.setAngularVelocity(agxRigidbodyData.syncAngularVelocity.ToHandedVec3());
            
        }
    }

    protected override bool ShouldAddBehaviour()
    {
        return agxRigidbodies.Length != 0;
    }

    protected override void AddBehaviourToGameObject()
    {
        // Collects the RigidBody components on this object and its children. The order of this
        // array sets the index used in all messages.
        agxRigidbodies = GetComponentsInChildren<RigidBody>();
    }

    protected override void DefaultConfiguration()
    {
        sendRate = 10;
    }
}
