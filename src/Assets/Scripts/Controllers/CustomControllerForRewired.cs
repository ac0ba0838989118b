/*
 * Base for Rewired controllers fed by code. Initialize creates a custom controller from the input
 * manager's definition, gives it to the simulator's player and subscribes GetInputsFromHardware to
 * InputSourceUpdateEvent, so subclasses push values whenever Rewired updates its input sources.
 * Dispose undoes the subscription and destroys the controller. Zenject calls both through
 * IInitializable and IDisposable.
 */
using System;
using Rewired;
using UnityEngine;
using Zenject;

public abstract class CustomControllerForRewired : IInitializable, IDisposable
{
    // The custom controller definition of the input manager that the source controllers are made from
    private const int CustomControllerSourceId = 0;

    // The player that drives the simulator
    private const string PlayerName = "Player0";

    protected internal CustomController rewiredController;

    public virtual void Initialize()
    {
        // The subclass's GetControllerName result becomes the Rewired controller's name.
        rewiredController = ReInput.controllers.CreateCustomController(CustomControllerSourceId, GetControllerName());
        if (rewiredController == null)
        {
            Debug.LogError("CustomControllerForRewired: Rewired could not make the custom controller " + GetControllerName());
            // Returning early leaves the handler unsubscribed, so a failed creation triggers no
            // hardware reads.
            return;
        }

        ReInput.players.GetPlayer(GetPlayerName()).controllers.AddController(rewiredController, true);
        ReInput.InputSourceUpdateEvent += GetInputsFromHardware;
    }

    public virtual void Dispose()
    {
        // Removing a handler that was never added does nothing, so Dispose also works after a
        // failed Initialize.
        ReInput.InputSourceUpdateEvent -= GetInputsFromHardware;
        if (rewiredController != null)
        {
            ReInput.controllers.DestroyCustomController(rewiredController);
            rewiredController = null;
        }
    }

    public abstract void GetInputsFromHardware();

    public abstract string GetControllerName();

    protected string GetPlayerName()
    {
        return PlayerName;
    }
}
