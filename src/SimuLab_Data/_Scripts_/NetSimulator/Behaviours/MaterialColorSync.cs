/*
 * Synchronises a renderer material's _Color and _EmissionColor from the authority peer to the
 * others. Each network update reads both colors, compares them with the last sent pair, and calls
 * a server command that fans them out by RPC. The other clients write the colors into their own
 * renderer's material. A forced send happens at start and whenever the network service reports a
 * fully loaded client.
 */
using TellaDor.Services;
using UnityEngine;
using UnityEngine.Networking;
using Zenject;

public class ColorMaterialSync : NetAuthorityBehaviour {
    [Inject]
    private INetworkService networkService;
    public Renderer _renderer;
    private Color color;
    private Color emissionColor;

    private Color currentColor;
    private Color currentEmissionColor;

    private bool isfirstTimeEqual;
    private bool isfirstTimeDiff;

    protected override void NetStart()
    {
        if (_renderer == null)
            AddBehaviourToGameObject();

        if (ObjectUtil.IsNotNull(networkService))
            networkService.OnServerDetectsFullLoadedClient += OnServerLoadedClient;

        color = CurrentColor();
        emissionColor = CurrentEmissiveColor();

        // Seeding the last-sent pair with the live values leaves the first send to _forceSend
        // rather than to a detected change.
        currentColor = color;
        currentEmissionColor = emissionColor;
    }

    protected override void NetUpdate()
    {
        if (_renderer == null)
            return;

        color = CurrentColor();
        emissionColor = CurrentEmissiveColor();

        // Trace: when the colors change, that update sends and stores them. On the next update
        // they match while isfirstTimeDiff is still true, so isfirstTimeEqual causes one repeat
        // send of the settled pair.
        if (color == currentColor && emissionColor == currentEmissionColor && isfirstTimeDiff)
        {
            isfirstTimeEqual = true;
            isfirstTimeDiff = false;
        }

        if (color != currentColor || emissionColor != currentEmissionColor)
            isfirstTimeDiff = true;

        if (color != currentColor || emissionColor != currentEmissionColor || _forceSend || isfirstTimeEqual)
        {
            isfirstTimeEqual = false;
            currentColor = color;
            currentEmissionColor = emissionColor;
            CmdSend(currentColor, currentEmissionColor);
            _forceSend = false;
        }
    }

    private bool _forceSend = true;

    private void OnServerLoadedClient(NetworkConnection conn)
    {
        _forceSend = true;
    }

    [Command(channel = (int) QosType.UnreliableSequenced)]
    private void CmdSend(Color currentColor, Color currentEmissionColor)
    {
        RpcUpdate(currentColor, currentEmissionColor);
    }

    [ClientRpc(channel = (int) QosType.UnreliableSequenced)]
    private void RpcUpdate(Color color, Color currentEmissionColor)
    {
        // The authority already shows these colors, so only the other clients apply them.
        if (hasAuthority)
            return;

        if (_renderer == null)
            return;

        // Writes the same two properties that CurrentColor and CurrentEmissiveColor read on the
        // sender.
        _renderer.material.SetColor("_Color", color);
        _renderer.material.SetColor("_EmissionColor", currentEmissionColor);
    }

    private Color CurrentEmissiveColor()
    {
        return _renderer.material.GetColor("_EmissionColor");
    }

    private Color CurrentColor()
    {
        return _renderer.material.GetColor("_Color");
    }
		
		
    protected override bool ShouldAddBehaviour()
    {
        // Gated on a MaterialColorDescriptor, while the synced target is the Renderer fetched in
        // AddBehaviourToGameObject.
        return ObjectUtil
            .IsNotNull(GetComponent<MaterialColorDescriptor>());
    }

    protected override void AddBehaviourToGameObject()
    {
        _renderer = GetComponent<Renderer>();
    }

    protected override void DefaultConfiguration()
    {
        sendRate = 6;
    }

    public override void OnNetworkDestroy()
    {
        if (ObjectUtil.IsNotNull(networkService))
            networkService.OnServerDetectsFullLoadedClient -= OnServerLoadedClient;
    }
}
