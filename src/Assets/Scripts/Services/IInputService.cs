using System;

namespace TellaDor.Services
{
    // Input of the simulator's devices by action id (RewiredActions): reads the actions' values and calls the subscribed
    // handlers when an action's button is pressed or released or its axis moves.
    public interface IInputService : IService
    {
        void SubscribeButtonPressed(Action<InputEventData> callback, int actionId);
        void UnsubscribeButtonPressed(Action<InputEventData> callback, int actionId);

        void SubscribeButtonReleased(Action<InputEventData> callback, int actionId);
        void UnsubscribeButtonReleased(Action<InputEventData> callback, int actionId);

        // Calls back every frame while the axis is away from zero, and once more when it gets back to zero.
        void SubscribeAxisWithZeroOnce(Action<InputEventData> callback, int actionId);
        void UnsubscribeAxisWithZeroOnce(Action<InputEventData> callback, int actionId);

        float GetAxis(int actionId);
        bool GetButton(int actionId);
        bool GetButtonDown(int actionId);
        bool GetButtonUp(int actionId);

        // Seconds the button has been held down, 0 while it is up.
        double GetButtonTimePressed(int actionId);
    }
}
