/*
 * Sends the main vehicle's normalized load value from the copy with authority, through the server,
 * to every other client, which passes it to a LoadHandler found among its children. NetStart finds
 * the handler and subscribes to the server's fully-loaded-client event, which sets _forceSend.
 * NetUpdate reads the value on each call and sends it when it changes, once more on the first call
 * after it settles, and whenever _forceSend is set.
 */
using UnityEngine;
using UnityEngine.Networking;
using Zenject;

public class VPPLoadManagerSync : NetAuthorityBehaviour
{
    [Inject]
    private TellaDor.Services.INetworkService networkService;

    [Inject]
    private VehicleDynamics.IVehicleService vehicleService;

    /// <summary>
    /// Starts true so the first NetUpdate sends even if the value has not changed.
    /// </summary>
    private bool _forceSend = true;

    public VehicleDynamics.ILoad _loadManager;
    public LoadHandler descriptor;

    private float percent;
    private float currentPercent;

    private bool isfirstTimeEqual;
    private bool isfirstTimeDiff;

    protected override void NetStart()
    {
        if (descriptor == null)
        {
            AddBehaviourToGameObject();
        }

        if (ObjectUtil.IsNotNull(networkService))
        {
            networkService.OnServerDetectsFullLoadedClient += OnServerLoadedClient;
        }

        // The baseline is 0 unless _loadManager was already assigned, because CurrentPercent
        // returns 0 for a missing manager.
        percent = CurrentPercent();
        currentPercent = percent;
    }

    protected override void NetUpdate()
    {
        if (_loadManager == null)
        {
            // Looked up on each update until it is found; it stays null while there is no
            // MainVehicle.
            _loadManager = vehicleService.MainVehicle?.GetComponentInVehicle<VehicleDynamics.ILoad>();
        }

        percent = CurrentPercent();

        // Each change is sent twice: with 0.2 going to 0.5, the first call sends 0.5 and sets
        // isfirstTimeDiff, and the next call, still at 0.5, sets isfirstTimeEqual and sends 0.5
        // again.
        if (percent == currentPercent && isfirstTimeDiff)
        {
            isfirstTimeEqual = true;
            isfirstTimeDiff = false;
        }

        if (percent != currentPercent)
        {
            isfirstTimeDiff = true;
        }

        if (percent != currentPercent || _forceSend || isfirstTimeEqual)
        {
            isfirstTimeEqual = false;
            currentPercent = percent;

            CmdSend(currentPercent);
            _forceSend = false;
        }
    }

    private void OnServerLoadedClient(NetworkConnection conn)
    {
        // Makes the next NetUpdate resend the current value even if it is unchanged.
        _forceSend = true;
    }

    [Command (channel = 2)]
    private void CmdSend(float currentPer)
    {
        RpcUpdate(currentPer);
    }

    [ClientRpc(channel = 2)]
    private void RpcUpdate(float value)
    {
        // The copy with authority produced the value, so it skips it; copies without a LoadHandler
        // have nowhere to put it.
        if (hasAuthority || descriptor == null)
        {
            return;
        }

        descriptor.SetPercentBucket(value);
    }

    private float CurrentPercent()
    {
        if (_loadManager == null)
        {
            return 0;
        }

        return _loadManager.LoadValueNormalized;
    }

    protected override bool ShouldAddBehaviour()
    {
        return ObjectUtil.IsNotNull(GetComponentInChildren<LoadHandler>());
    }

    protected override void AddBehaviourToGameObject()
    {
        descriptor = GetComponentInChildren<LoadHandler>();
    }

    protected override void DefaultConfiguration()
    {
        sendRate = 6;
    }

    /// <summary>
    /// Removes the handler added in NetStart.
    /// </summary>
    public override void OnNetworkDestroy()
    {
        if (ObjectUtil.IsNotNull(networkService)) { 
            networkService.OnServerDetectsFullLoadedClient -= OnServerLoadedClient;
        }

    }
}
