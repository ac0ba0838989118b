/*
 * Asks the server for the circuit lines once loading finishes, draws one line renderer per line it
 * receives, and then removes itself. Construct registers the response handler before it hooks the
 * orchestrator's OnLoadComplete event, so the handler is already in place when a reply arrives.
 * The response handler casts the message, builds the lines, then destroys the component's game
 * object, so the exchange happens once per instance.
 */
using System.Collections.Generic;
using data_measures_sender;
using RouteCreator;
using TellaDor.Services;
using TellaDor.Services.Network.Messages;
using Sockets.FreeRoutes;
using Sockets.NetMessageTypes;
using UnityEngine;
using Zenject;


public class PICircuitLinesSync : MonoBehaviour
{
    [Inject]
    private INetworkMessageService networkMessageService;
    [Inject]
    private IOrchestrator orchestrator;
    [Inject]
    private CircuitLineRenderer.CircuitLineRendererFactory _lineRenderFactory;
    [Inject]
    private CircuitLinesInstaller.CircuitLineSettings _settings;

    /// <summary>
    /// Zenject calls this after the [Inject] fields are filled, so networkMessageService and
    /// orchestrator are already set when it subscribes and hooks the event.
    /// </summary>
    [Inject]
    public void Construct()
    {
        SubscribeToMessages();
        orchestrator.OnLoadComplete += SendRequestMessage;
    }

    private void SendRequestMessage()
    {
        // The request carries no data; the reply comes back as PIECES_CIRCUITLINES_RESPONSE and is
        // handled by OnCircuitLinePiecesResponseReceive.
        networkMessageService.ClientSendMessageToServer(NetMessageType.PIECES_CIRCUITLINES_REQUEST, new TellaDor.Services.Network.Messages.EmptyNetMessage());
    }

    void SubscribeToMessages()
    {
        networkMessageService.RegisterClientMessageHandler<CircuitLineNetMessage>(NetMessageType.PIECES_CIRCUITLINES_RESPONSE, OnCircuitLinePiecesResponseReceive);
    }


    private void OnCircuitLinePiecesResponseReceive(BaseNetMessage netmsg)
    {

        // The cast holds because this handler is registered only for CircuitLineNetMessage on the
        // response type.
        var msg = (CircuitLineNetMessage)netmsg;

        SetCircuitLines(msg.lines);

        //Once the route are set, destroy this manager
        Destroy(gameObject);
    }

    /// <summary>
    /// Creates one renderer from the factory for each entry, so an empty list draws nothing and
    /// still lets the caller destroy this manager.
    /// </summary>
    private void SetCircuitLines(List<CircuitLineData> lines)
    {

        foreach (var line in lines)
        {           
            var lineRendererScript = _lineRenderFactory.Create();
            var lineRenderer = lineRendererScript._unityEngineLineRender;

            // TransformZ makes the line face along the renderer transform's Z axis instead of
            // turning toward the camera.
            lineRenderer.alignment = LineAlignment.TransformZ;

            lineRenderer.material = _settings.SimModeMaterial;

            // positionCount is set first because SetPositions fills only that many points; for a
            // path of 5 points the count becomes 5, then all 5 are copied.
            lineRenderer.positionCount = line.pathPoints.Length;
            lineRenderer.SetPositions(line.pathPoints);
            lineRenderer.startWidth = line.lineWidth;
            lineRenderer.endWidth = line.lineWidth;
            // After the shared SimModeMaterial is assigned, reading .material gives this renderer
            // its own material instance, so the colour change affects only this line.
            lineRenderer.material.color = line.lineColor;

        }

    }

}
