/*
 * Copies the state of three load weight indicator lights from the owning client to the other
 * clients. Each update, the owner finds which light GameObject is active and sends it as a Lights
 * value through a command. The server relays it by RPC, and clients without authority turn on just
 * that light and turn off the others. When several lights are on at the source, only the first in
 * the order green, yellow, red is sent, so remote clients show a single light.
 */
using UnityEngine;
using UnityEngine.Networking;

public class LoadWeightLightsSync:NetAuthorityBehaviour
{
    [SerializeField]
    private LoadweightSystemDescriptor _descriptor;

    protected override bool ShouldAddBehaviour()
    {
        return GetComponent<LoadweightSystemDescriptor>().IsNotNull();
    }

    protected override void AddBehaviourToGameObject()
    {
        _descriptor = GetComponent<LoadweightSystemDescriptor>();
    }
    protected override void DefaultConfiguration()
    {
        sendRate = 8;
    }

    #region NetBehaviour
    [Command(channel = 5)]
    protected virtual void CmdBroadcastSetLoadweightLight(LoadweightSystemHandler.Lights light) // Solo recibe msj el server
    {
        RpcSetLoadweightLight(light); // Todos los clientes se enteran menos el autor
    }

    [ClientRpc(channel = 5)]
    protected virtual void RpcSetLoadweightLight(LoadweightSystemHandler.Lights light)
    {
        if (hasAuthority)// Proceso para darle una atenticidad local
        {
            return;
        }
        SetLoadweightLight(light);
    }

    protected override void NetUpdate()
    {
        // Sends on every update whether or not the light changed.
        CmdBroadcastSetLoadweightLight(GetLoadweightLight());
    }

    #endregion
    #region Public
    private LoadweightSystemHandler.Lights GetLoadweightLight()
    {
        // An instance without authority reports none instead of reading its own lights, which may
        // only be mirrors of the owner's.
        if (!hasAuthority)
        {
            return LoadweightSystemHandler.Lights.none;
        }

        // Checks run in precedence order: with green and red both active, green is returned.
        if (_descriptor.GreenLight.activeSelf)
        {
            return LoadweightSystemHandler.Lights.green;
        }

        if (_descriptor.YellowLight.activeSelf)
        {
            return LoadweightSystemHandler.Lights.yellow;
        }

        if (_descriptor.RedLight.activeSelf)
        {
            return LoadweightSystemHandler.Lights.red;
        }

        return LoadweightSystemHandler.Lights.none;
    }

    private void SetLoadweightLight(LoadweightSystemHandler.Lights light)
    {
        // Each case sets all three lights, so remote clients show at most one; a value outside
        // these four cases leaves the lights as they are.
        switch (light)
        {
            case LoadweightSystemHandler.Lights.green:
                _descriptor.GreenLight.SetActive(true);
                _descriptor.YellowLight.SetActive(false);
                _descriptor.RedLight.SetActive(false);
                break;

            case LoadweightSystemHandler.Lights.yellow:
                _descriptor.GreenLight.SetActive(false);
                _descriptor.YellowLight.SetActive(true);
                _descriptor.RedLight.SetActive(false);
                break;

            case LoadweightSystemHandler.Lights.red:
                _descriptor.GreenLight.SetActive(false);
                _descriptor.YellowLight.SetActive(false);
                _descriptor.RedLight.SetActive(true);
                break;

            case LoadweightSystemHandler.Lights.none:
                _descriptor.GreenLight.SetActive(false);
                _descriptor.YellowLight.SetActive(false);
                _descriptor.RedLight.SetActive(false);
                break;
        }
    }
    #endregion
}
