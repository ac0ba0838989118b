/*
 * Copies a vertical pivot position from the authority's plate descriptors to other clients. Until
 * initialized, each NetUpdate sends, for every descriptor index, the ObjectPositionY of its first
 * pivot, so every descriptor needs at least one pivot.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Networking;

public class MultiplePlatesSync : NetAuthorityBehaviour
{
    public List<PlateDescriptor> _descriptors = new List<PlateDescriptor>();
    public Dictionary<int, PlateCreator> _creators = new Dictionary<int, PlateCreator>();
    private bool initialized = false;

    protected override void NetUpdate()
    {
        if (initialized)
        {
            return;
        }

        if (ObjectUtil.IsNotNull(_descriptors))
        {
            for (int i = 0; i <  _descriptors.Count; i++)
            {
                CmdBroadcast(i, _descriptors[i].TransformPivots[0].ObjectPositionY);
            }
        }
    }

    [Command(channel = 3)]
    private void CmdBroadcast(int i, int currentColor)
    {
        Rpc(i, currentColor);
    }

    /// <summary>
    /// Non-authority clients build a PlateCreator for the descriptor at index i in Instructor mode,
    /// set every pivot to value, and apply the settings. The dictionary indexer replaces a repeated
    /// index instead of adding it, so initialized turns true only once every index has arrived;
    /// later calls are ignored. The authority side returns early and never sets initialized, so it
    /// keeps sending.
    /// </summary>
    [ClientRpc(channel = 3)]
    private void Rpc(int i, int value)
    {
        if (initialized || hasAuthority)
        {
            return;
        }

        _creators[i] = DescriptorCreators<PlateDescriptor, PlateCreator>.CreateWithDescriptor(_descriptors[i]);
        _creators[i].InitializeCreator(TellaDor.SimulatorModes.Mode.Instructor);
        _creators[i].Descriptor.TransformPivots[0].ObjectPositionY = value;
        foreach (VehicleTextureDescriptor.MyList transform in _creators[i].Descriptor.TransformPivots)
        {
            transform.ObjectPositionY = value;
        }
        _creators[i].SetSettings();

        if (_creators.Count == _descriptors.Count)
        {
            initialized = true;
        }
    }

    #region Inherited methods
    /// <summary>
    /// Counts this object and its children, so at least two plate descriptors are needed.
    /// </summary>
    protected override bool ShouldAddBehaviour()
    {
        return GetComponentsInChildren<PlateDescriptor>().Length > 1;
    }

    protected override void AddBehaviourToGameObject()
    {
        _descriptors = GetComponentsInChildren<PlateDescriptor>().ToList();
    }

    protected override void DefaultConfiguration()
    {
        sendRate = 1;
    }
    #endregion

    private void OnDestroy()
    {
    }
}
