/*
 * Two behaviours copy state from the authority instance to other clients: each NetUpdate sends a
 * command that the server rebroadcasts as an RPC. VehicleOptionalSync flattens the active state of
 * every optional object across all descriptors into one bool array, in descriptor order, and
 * receivers walk the same order to apply it. VehicleSkinSync sends the current skin id, and
 * receivers apply it only when it differs from the last one applied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

public class VehicleOptionalSync : NetAuthorityBehaviour
{
    [Serializable]
    public struct OptionalSync
    {
        [SerializeField]
        public OptionalGameObjectsDescriptor descriptor;

        public OptionalSync(OptionalGameObjectsDescriptor descriptor)
        {
            this.descriptor = descriptor;
        }
    }

    public List<OptionalSync> descriptorsToSync = new List<OptionalSync>();
    /// <summary>
    /// One slot per optional object, sized once in NetStart, so index i matches the nested order
    /// used in NetUpdate and RpcSetStatus.
    /// </summary>
    private List<bool> currentStatus;

    protected override void NetStart()
    {
        currentStatus = new List<bool>();
        foreach (var item in descriptorsToSync)
        {
            for (int i = 0; i < item.descriptor.optionalGameObjects.Count; i++)
            {
                currentStatus.Add(false);
            }
        }
    }

    protected override void NetUpdate()
    {
        // Skips updates until NetStart has built the list.
        if (ObjectUtil.IsNull(currentStatus)) { return; }
        int i = 0;
        foreach (var item in descriptorsToSync)
        {
            foreach (GameObject g in item.descriptor.optionalGameObjects)
            {
                currentStatus[i++] = g.activeInHierarchy;
            }
        }
        CmdBroadcastStatus(currentStatus.ToArray());
    }

    [Command(channel = 2)]
    private void CmdBroadcastStatus(bool[] status)
    {
        RpcSetStatus(status);
    }

    [ClientRpc(channel = 2)]
    private void RpcSetStatus(bool[] status)
    {
        // Authority keeps its own state; a null array is ignored.
        if (hasAuthority || status == null)
        {
            return;
        }

        int i = 0;
        foreach (var optionalSync in descriptorsToSync)
        {
            foreach (GameObject g in optionalSync.descriptor.optionalGameObjects)
            {
                // A shorter array applies only its prefix, e.g. 3 values for 5 objects sets the
                // first 3 and leaves the rest unchanged.
                if (i >= status.Length)
                {
                    return;
                }
                g.SetActive(status[i++]);
            }
        }
    }

    protected override bool ShouldAddBehaviour()
    {
        return ObjectUtil.IsNotNull(this.GetComponent<OptionalGameObjectsDescriptor>());
    }

    protected override void AddBehaviourToGameObject()
    {
        // Adds one entry per descriptor component on this object.
        foreach (OptionalGameObjectsDescriptor desc in GetComponents<OptionalGameObjectsDescriptor>())
        {
            this.descriptorsToSync.Add(new OptionalSync(desc));
        }
    }

    protected override void DefaultConfiguration()
    {
        sendRate = 1;
    }
}

public class VehicleSkinSync : NetAuthorityBehaviour
{

    public VehicleMeshDescriptor descriptor;
    /// <summary>
    /// Null until the first id is applied, so the first received id is always applied.
    /// </summary>
    private VehicleMeshDescriptor.Skin.Id? currentSkinId;

    protected override void NetUpdate()
    {
        if (ObjectUtil.IsNotNull(descriptor.CurrentSkin))
        {
            CmdBroadcastSkin(descriptor.CurrentSkin.id);
        }
    }

    [Command(channel = 2)]
    private void CmdBroadcastSkin(VehicleMeshDescriptor.Skin.Id skinId)
    {
        RpcSetSkin(skinId);
    }

    [ClientRpc(channel = 2)]
    private void RpcSetSkin(VehicleMeshDescriptor.Skin.Id skinId)
    {
        // Repeated broadcasts of the same id do not re-run SetSkinById.
        if (hasAuthority || currentSkinId == skinId) { return; }
        descriptor.SetSkinById(skinId);
        currentSkinId = skinId;
    }

    protected override bool ShouldAddBehaviour()
    {
        return ObjectUtil.IsNotNull(this.GetComponent<VehicleMeshDescriptor>());
    }

    protected override void AddBehaviourToGameObject()
    {
        descriptor = GetComponent<VehicleMeshDescriptor>();
    }

    protected override void DefaultConfiguration()
    {
        sendRate = 1;
    }

}
