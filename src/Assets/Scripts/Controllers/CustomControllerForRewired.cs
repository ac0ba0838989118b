using System;
using Rewired;
using UnityEngine;
using Zenject;

/// <summary>
/// The base of the controllers that feed into Rewired a source that is not a Rewired device (a cockpit's I/O board, the
/// network, on-screen input). Initialize makes a Rewired custom controller named after the source and assigns it to the
/// player; then, at every input update (ReInput.InputSourceUpdateEvent), GetInputsFromHardware reads the source and sets
/// the controller's elements, which the player's map turns into actions. Dispose stops the updates and destroys it.
/// </summary>
public abstract class CustomControllerForRewired : IInitializable, IDisposable
{
    // The custom controller definition of the input manager that the source controllers are made from
    private const int CustomControllerSourceId = 0;

    // The player that drives the simulator
    private const string PlayerName = "Player0";

    protected internal CustomController rewiredController;

    public virtual void Initialize()
    {
        rewiredController = ReInput.controllers.CreateCustomController(CustomControllerSourceId, GetControllerName());
        if (rewiredController == null)
        {
            Debug.LogError("CustomControllerForRewired: Rewired could not make the custom controller " + GetControllerName());
            return;
        }

        ReInput.players.GetPlayer(GetPlayerName()).controllers.AddController(rewiredController, true);
        ReInput.InputSourceUpdateEvent += GetInputsFromHardware;
    }

    public virtual void Dispose()
    {
        ReInput.InputSourceUpdateEvent -= GetInputsFromHardware;
        if (rewiredController != null)
        {
            ReInput.controllers.DestroyCustomController(rewiredController);
            rewiredController = null;
        }
    }

    /// <summary>Reads the source and sets the elements of the Rewired controller; called at every input update.</summary>
    public abstract void GetInputsFromHardware();

    /// <summary>The name of the source, which names its Rewired controller.</summary>
    public abstract string GetControllerName();

    protected string GetPlayerName()
    {
        return PlayerName;
    }
}
