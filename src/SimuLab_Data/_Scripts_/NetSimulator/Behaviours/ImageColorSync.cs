/*
 * Keeps the colors of the UI images listed in an ImageColorDescriptor in step across peers. The
 * authority side snapshots every image color on each network update. It sends the array through a
 * server command when a gamma comparison finds a change, when a forced send is pending, or when
 * the settle flag is set. The server's RPC then applies the colors on the other clients. When the
 * network service detects a newly fully loaded client, it triggers a forced resend.
 */
using TellaDor.Extensions;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Zenject;

public class ColorImageSync : NetAuthorityBehaviour {
    [Inject]
    private INetworkService networkService;

    private ImageColorDescriptor _colorDescriptor;

    private Color[] currentColors;
    private Color[] colors;

    /// <summary>
    /// isfirstTimeDiff arms isfirstTimeEqual; once isfirstTimeEqual is set, it causes one send and
    /// that send clears it.
    /// </summary>
    private bool isfirstTimeEqual;
    private bool isfirstTimeDiff;
    private bool colorChanged;

    protected override void NetStart()
    {
        if (_colorDescriptor == null)
            AddBehaviourToGameObject();

        if (ObjectUtil.IsNotNull(networkService))
            networkService.OnServerDetectsFullLoadedClient += OnServerLoadedClient;

        GetCurrentColors();
        colors = currentColors;
    }

    protected override void NetUpdate()
    {
        if (_colorDescriptor == null)
            return;

        GetCurrentColors();

        if (currentColors == colors && isfirstTimeDiff)
        {
            isfirstTimeEqual = true;
            isfirstTimeDiff = false;
        }

        if (currentColors != colors)
            isfirstTimeDiff = true;

        // The loop stops at the first image whose gamma-space color differs from the last sent
        // array; colorChanged stays true until a send clears it.
        for (int i = 0; i < _colorDescriptor.images.Length; i++)
        {
            if (currentColors[i].gamma != colors[i].gamma)
            {
                colorChanged = true;
                break;
            }
        }

        if (colorChanged || _forceSend || isfirstTimeEqual)
        {
            isfirstTimeEqual = false;
            colors = currentColors;
            CmdSend(currentColors);
            _forceSend = false;
            colorChanged = false;
        }
    }

    /// <summary>
    /// Starts true, so the first NetUpdate that finds a descriptor sends the initial colors.
    /// </summary>
    private bool _forceSend = true;

    private void OnServerLoadedClient(NetworkConnection conn)
    {
        _forceSend = true;
    }

    [Command(channel = (int) QosType.UnreliableSequenced)]
    private void CmdSend(Color[] currentColors)
    {
        RpcUpdate(currentColors);
    }

    [ClientRpc(channel = (int) QosType.UnreliableSequenced)]
    private void RpcUpdate(Color[] colors)
    {
        if (hasAuthority)
            return;

        if (_colorDescriptor == null)
            return;

        // Bounds the loop by both arrays: with 4 local images and 3 received colors, only the
        // first 3 images are recolored, and null images keep their color.
        int length = Mathf.Min(_colorDescriptor.images.Length, colors.Length);
        for (int i = 0; i < length; ++i)
        {
            if (_colorDescriptor.images[i] == null)
                continue;

            _colorDescriptor.images[i].color = colors[i];
        }
    }

    private void GetCurrentColors()
    {
        // A fresh array is built on each call; slots for null images keep the default Color, with
        // all components zero.
        currentColors = new Color[_colorDescriptor.images.Length];
        for (int i = 0; i < _colorDescriptor.images.Length; i++)
        {
            if (_colorDescriptor.images[i] == null)
                continue;

            currentColors[i] = _colorDescriptor.images[i].color;
        }
    }


    protected override bool ShouldAddBehaviour()
    {
        return ObjectUtil
            .IsNotNull(GetComponent<ImageColorDescriptor>());
    }

    protected override void AddBehaviourToGameObject()
    {
        _colorDescriptor = GetComponent<ImageColorDescriptor>();
    }

    protected override void DefaultConfiguration()
    {
        sendRate = 6;
    }

    public override void OnNetworkDestroy()
    {
        // Removes the handler added in NetStart so the service no longer calls this destroyed
        // object.
        if (ObjectUtil.IsNotNull(networkService))
            networkService.OnServerDetectsFullLoadedClient -= OnServerLoadedClient;
    }
}
