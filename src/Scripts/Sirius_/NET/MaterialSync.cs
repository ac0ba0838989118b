/*
 * Shares the block colour element of every MaterialDescriptor under this object. The owner sends
 * each descriptor's index and colour through a command, and the server relays them by RPC. A
 * client without authority builds a MaterialCreator for each index the first time it arrives, sets
 * the received colour and initializes it in Instructor mode. It stops once every descriptor has a
 * creator. Indices match only if both sides list the child descriptors in the same order.
 */
using TellaDor.Graphics;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

public class MaterialSync : NetAuthorityBehaviour
{
    public List<MaterialDescriptor> _descriptors = new List<MaterialDescriptor>();
    /// <summary>
    /// Keyed by descriptor index; the ContainsKey check makes repeated messages for the same index
    /// do nothing.
    /// </summary>
    public Dictionary<int, MaterialCreator> _creators = new Dictionary<int, MaterialCreator>();
    private bool initialized;

    protected override void NetUpdate()
    {
        if(initialized) {
            return;
        }

        if(_descriptors is null || _descriptors.Count <= 0) {
            return;
        }

        for(int i = 0; i < _descriptors.Count; i ++) {
            CmdBroadcast(i, _descriptors[i].BlockColorElement);
            var desc = _descriptors[i];
            CmdBroadcast(i, desc.BlockColorElement);
        }
    }

    [Command(channel = 5)]
    private void CmdBroadcast(int i, int blockColorElement)
    {
        Rpc(i, blockColorElement);
    }

    [ClientRpc(channel = 5)]
    private void Rpc(int i, int blockColorElement)
    {
        if(initialized) {
            return;
        }

        if(hasAuthority) {
            return;
        }

        if(_creators.ContainsKey(i)) {
            return;
        }

        _creators.Add(i, DescriptorCreators<MaterialDescriptor, MaterialCreator>.CreateWithDescriptor(_descriptors[i]));
        // The received colour overwrites the local descriptor's value before InitializeCreator, so
        // the creator starts with the sender's colour.
        _creators[i].Descriptor.BlockColorElement = blockColorElement;
        _creators[i].InitializeCreator(TellaDor.SimulatorModes.Mode.Instructor);

        // Example: with three descriptors, after indices 0, 1 and 2 arrive the count is 3, and
        // later RPCs return at the first check.
        if(_creators.Count == _descriptors.Count) {
            initialized = true;
        }
    }

    protected override bool ShouldAddBehaviour()
    {
        // Fills _descriptors as it checks, and this is the list's only source, because
        // AddBehaviourToGameObject is empty.
        _descriptors.AddRange(GetComponentsInChildren<MaterialDescriptor>());

        return _descriptors.IsNotNull() && _descriptors.Any() && _descriptors[0].IsNotNull();
    }

    protected override void AddBehaviourToGameObject()
    {
    }

    protected override void DefaultConfiguration()
    {
        sendRate = 1;
    }

    private void OnDestroy()
    {
        _descriptors.Clear();
        _descriptors = null;

        _creators.Clear();
        _creators = null;
    }
}
