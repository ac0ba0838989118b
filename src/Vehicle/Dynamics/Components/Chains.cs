/*
 * Exposes the left and right chain renderers and the splash collider set in the inspector, along
 * with an EnabledChains flag whose setter raises OnChains with the new value. A private handler
 * raises the same event from a SingleBoolNetMessage.
 */
using TellaDor.Services.HardwareService;
using System;
using UnityEngine;
using Zenject;
using TellaDor.Services.Network.Messages;
using TellaDor.Services.Network;


public class Chains : MonoBehaviour, IChains
{
    [SerializeField]
    private MeshRenderer[] visualLeft;
    [SerializeField]
    private MeshRenderer[] visualRight;
    [SerializeField]
    private GameObject splashCollider = null;

    public event Action<bool> OnChains;

    private bool enabledChains = false;

    /// <summary>
    /// Any other message type becomes null through the cast and is ignored. This path does not
    /// update enabledChains, so the getter keeps its old value.
    /// </summary>
    private void onEvent(BaseNetMessage netMsg)
    {
        SingleBoolNetMessage singleBoolNetMessage = netMsg as SingleBoolNetMessage;

        if (OnChains.IsNotNull() && singleBoolNetMessage.IsNotNull())
        {
            OnChains(singleBoolNetMessage.value);
        }
    }

    public MeshRenderer[] GetVisualLeft => visualLeft;
    public MeshRenderer[] GetVisualRight => visualRight;
    public GameObject GetSplashCollider => splashCollider;

    public bool EnabledChains
    {
        get
        {
            return enabledChains;
        }

        // Raises OnChains on every assignment, even when the value is unchanged.
        set
        {
            enabledChains = value;

            if (OnChains.IsNotNull())
            {
                OnChains(EnabledChains);
            }
        }
    }
}
