/*
 * Takes the circuit lines stored in the exercise, injects dependencies into each and draws it from
 * its saved floor points, width and color. It then registers a server handler for
 * PIECES_CIRCUITLINES_REQUEST. On each request, every line's current floor path, width and color
 * is packed into one message and sent as PIECES_CIRCUITLINES_RESPONSE. The lines list is shared by
 * initialization and that handler, which is registered only after the list is set.
 */
using RouteCreator;
using TellaDor.Services;
using TellaDor.Services.Network.Messages;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Zenject;

public class CircuitLineTMStep : BaseTrainingManagerStep
{
    [Inject] private IGameObjectCreationService _goCreationService;
    [Inject] private DiContainer _container;
    [Inject] private FreeRoutesInstaller.FreeRouteSettings _settings;
    [Inject] INetworkMessageService networkMessageService;

    /// <summary>
    /// The same list instance as the configuration's CircuitLines; assigned during initialization
    /// and read by the request handler.
    /// </summary>
    private List<CircuitLineController> lines;

    public override void InitializeInScene(TellaDor.IExerciseConfiguration exerciseConfiguration)
    {
        InitCircuitLines(exerciseConfiguration);
    }

    private void InitCircuitLines(TellaDor.IExerciseConfiguration exerciseConfiguration)
    {
        InitCircuitLinesInSimulationScene(exerciseConfiguration);
    }

    public void InitCircuitLinesInSimulationScene(TellaDor.IExerciseConfiguration exerciseConfiguration)
    {
        lines = exerciseConfiguration.ExerciseTemplate.TrainingManagerExercise.CircuitLines;

        foreach (var line in lines)
        {
            // Injection precedes drawing, so each controller has its dependencies before
            // SetLineFromOutside runs.
            _container.Inject(line);
            line.SetLineFromOutside(line.lineData.floorPoints.ToArray(), line.lineData.LineWidth, line.lineData.LineColor);
        }
        SubscribeToNetMessages();
        

    }

    private void SubscribeToNetMessages()
    {
        networkMessageService.RegisterServerMessageHandler(NetMessageType.PIECES_CIRCUITLINES_REQUEST, OnPiecesCircuitLineRequested);
    }

    void OnPiecesCircuitLineRequested(NetworkMessage message)
    {
        List<CircuitLineData> circuitLineDataList = new List<CircuitLineData>();

        foreach (var line in lines)
        {
            // The response uses the controller's _floorPath, not the lineData floor points used
            // when drawing at setup.
            CircuitLineData circuitLineData = new CircuitLineData(line._floorPath, line.lineData.LineWidth, line.lineData.LineColor);
            circuitLineDataList.Add(circuitLineData);
        }

        CircuitLineNetMessage msg = new CircuitLineNetMessage(circuitLineDataList);

        // Goes to every other client through ServerSendMessageToOthers, not only to the one that
        // asked.
        networkMessageService.ServerSendMessageToOthers(NetMessageType.PIECES_CIRCUITLINES_RESPONSE, msg);
    }
}
