/*
 * Syncs the heights of a vehicle's optional cargo pieces across the network. On each net update,
 * the authority sends each piece's first pivot Y to the server, which relays it to all clients.
 * Clients without authority copy the value to every pivot of that piece and refresh its variants.
 * The behaviour is added only when the object has a cargo descriptor and at least one piece.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

public class OptionalCargoSync : NetAuthorityBehaviour
{
    public List<VehicleTextureDescriptor> _descriptors = new List<VehicleTextureDescriptor>();

    protected override void NetUpdate()
    {
        for (int i = 0; i < _descriptors.Count; i++)
        {
            CmdBroadcastPieceHeight(i, _descriptors[i].TransformPivots[0].ObjectPositionY);
        }
    }

    [Command(channel = 3)]
    private void CmdBroadcastPieceHeight(int i, int value)
    {
        RpcSetPieceHeight(i, value);
    }

    [ClientRpc(channel = 3)]
    private void RpcSetPieceHeight(int i, int value)
    {
        // The authority skips its own echo, and an index beyond the local list is ignored.
        if (hasAuthority || i >= _descriptors.Count)
        {
            return;
        }

        foreach (VehicleTextureDescriptor.MyList pivot in _descriptors[i].TransformPivots)
        {
            pivot.ObjectPositionY = value;
        }
        _descriptors[i].ShowVariants();
    }

    protected override bool ShouldAddBehaviour()
    {
        return ObjectUtil.IsNotNull(GetComponentInChildren<CargoDescriptor>(true)) && Pieces().Any();
    }

    protected override void AddBehaviourToGameObject()
    {
        _descriptors = Pieces().ToList();
    }

    protected override void DefaultConfiguration()
    {
        sendRate = 1;
    }

    private IEnumerable<VehicleTextureDescriptor> Pieces()
    {
        // A piece is any child texture descriptor that has pivots and is not itself a cargo
        // descriptor.
        return GetComponentsInChildren<VehicleTextureDescriptor>(true).Where(d => ObjectUtil.IsNull(d.GetComponent<CargoDescriptor>()) && d.TransformPivots.Count > 0);
    }
}
