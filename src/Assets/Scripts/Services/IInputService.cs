using System;

namespace TellaDor.Services
{
    // Input of the simulator's devices by action id: calls the subscribed handlers when an action's button is pressed.
    public interface IInputService
    {
        void SubscribeButtonPressed(Action<InputEventData> callback, int actionId);
        void UnsubscribeButtonPressed(Action<InputEventData> callback, int actionId);
    }
}
