/*
 * Shares how full a vehicle's load is. The owning client reads the normalized load value each
 * update and sends it when it changes, when a send is forced, or one extra time after it stops
 * changing. The server relays it by RPC, and clients without authority apply it either to the
 * ILoad with its shovel ID or, when the ID is 0, to the LoadHandler bucket. A forced send is
 * pending at start and again whenever the network service reports a fully loaded client, so a
 * client that joins late receives the current value. The handler is subscribed in NetStart and
 * removed in OnNetworkDestroy.
 */
using TellaDor.Services;
using UnityEngine;
using UnityEngine.Networking;
using Zenject;

public class LoadManagerSync : NetAuthorityBehaviour
{
    [Inject]
    private INetworkService networkService;


    public VehicleDynamics.ILoad _loadManager;
    public LoadHandler descriptor;
    private float percent;
    private float currentPercent;

    /// <summary>
    /// isfirstTimeDiff records that the value moved; isfirstTimeEqual asks for one extra send once
    /// it has settled.
    /// </summary>
    private bool isfirstTimeEqual;
    private bool isfirstTimeDiff;
    /// <summary>
    /// Starts true so the first NetUpdate sends even if the load never changes.
    /// </summary>
    private bool _forceSend = true;

    protected override void NetStart()
    {
        // Either missing reference reruns the lookup, which refills both fields together.
        if(descriptor == null)
        {
            AddBehaviourToGameObject();
        }

        if(_loadManager == null)
        {
            AddBehaviourToGameObject();
        }

        if (networkService.IsNotNull()){
            networkService.OnServerDetectsFullLoadedClient += OnServerLoadedClient;
        }

        // Seeding both values with the starting load means only _forceSend triggers the first
        // send.
        percent = CurrentPercent();
        currentPercent = percent;
    }

    protected override void NetUpdate()
    {
        if(_loadManager == null) {
            return;
        }

        percent = CurrentPercent();

        //isfirstTimeEqual and isfirstTimeDiff solve a problem when the percent change form 0.3 to 0.2, and the if(percent != currentPercent) is true magically. For loadSyn could be useful
        if (percent == currentPercent && isfirstTimeDiff)
        {
            isfirstTimeEqual = true;
            isfirstTimeDiff = false;
        }

        if (percent != currentPercent)
        {
            isfirstTimeDiff = true;
        }

        if(percent != currentPercent || _forceSend || isfirstTimeEqual)
        {
            isfirstTimeEqual = false;
            currentPercent = percent;
            CmdSend(currentPercent, CurrentShovelID());
            _forceSend = false;
        }
    }

    private void OnServerLoadedClient(NetworkConnection conn)
    {
        // Only raises the flag; the value goes out on the next NetUpdate that runs on this
        // instance.
        _forceSend = true;
    }

    [Command(channel = 2)]
    private void CmdSend(float currentPer, int currentShovelID)
    {
        RpcUpdate(currentPer, currentShovelID);
    }

    [ClientRpc(channel = 2)]
    private void RpcUpdate(float value, int currShovelID)
    {
        // ID 0 means the bucket path, because CurrentShovelID returns 0 when there is no ILoad or
        // it is a BucketManager; any other ID goes to SetLoadPercentage.
        if (currShovelID != 0)
        {
            if (hasAuthority)
            {
                return;
            }

            if (_loadManager == null)
            {
                return;
            }

            _loadManager.SetLoadPercentage(value, currShovelID);
        }
        else
        {
            if (hasAuthority)
            {
                return;
            }

            if (descriptor == null)
            {
                return;
            }

            descriptor.SetPercentBucket(value);
        }
    }

    
    private float CurrentPercent()
    {
        if(_loadManager == null) {
            return 0f;
        }

        return _loadManager.LoadValueNormalized;
    }

    private int CurrentShovelID()
    {
        if (_loadManager == null || _loadManager is BucketManager)
        {
            return 0;
        }
        return _loadManager.GetParamID();
    }

    protected override bool ShouldAddBehaviour()
    {
        // Searches the children as well, so the ILoad can sit on any child of the vehicle.
        return GetComponentInChildren<VehicleDynamics.ILoad>().IsNotNull();
    }

    protected override void AddBehaviourToGameObject()
    {
        _loadManager = GetComponentInChildren<VehicleDynamics.ILoad>();
        descriptor = GetComponentInChildren<LoadHandler>();
    }

    protected override void DefaultConfiguration()
    {
        sendRate = 6;
    }

    public override void OnNetworkDestroy()
    {
        if (networkService.IsNotNull())
        {
            networkService.OnServerDetectsFullLoadedClient -= OnServerLoadedClient;
        }
    }
}
