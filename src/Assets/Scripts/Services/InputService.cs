/*
 * Wraps Rewired player 0 as a global input service: the polling methods read its axes and buttons
 * directly, and the subscribe methods wrap each callback in a Rewired event delegate. Each wrapped
 * delegate is stored in subscriptions under its callback, action and event type, so an unsubscribe
 * with the same three values can find the exact delegate that Rewired holds and remove it.
 * GlobalInitialization, which GlobalOrchestratorFromList calls for global services, must succeed
 * first; it reports a failure when CheckInstance returns true or when Rewired is not ready.
 */
using System;
using System.Collections.Generic;
using Rewired;

namespace TellaDor.Services
{
    public class InputService : AbstractService, IInputService, IGlobalService
    {
        /// <summary>
        /// Only player 0 is read and subscribed, so input from other Rewired players never reaches
        /// this service.
        /// </summary>
        private const int PLAYER_ID = 0;

        // The Rewired delegates made for each subscribed handler, by handler, action and event type.
        private readonly Dictionary<(Action<InputEventData>, int, InputActionEventType), List<Action<InputActionEventData>>> subscriptions =
            new Dictionary<(Action<InputEventData>, int, InputActionEventType), List<Action<InputActionEventData>>>();

        public InputService(ServiceHelper serviceHelper) : base(serviceHelper)
        {
        }

        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        private Player Player
        {
            // The player is looked up on each access, not cached, so it always follows whatever
            // Rewired holds as player 0 at that moment.
            get { return ReInput.players.GetPlayer(PLAYER_ID); }
        }

        public void GlobalInitialization()
        {
            if (CheckInstance())
            {
                OnServiceFailed?.Invoke(this, ServiceError.ERROR_SERVICE_INITIALIZATION, (int)TellaDorOrchestratorErrorCodes.ErrorInServiceInitialization,
                    string.Format(SERVICE_INITIALIZED_TWICE_ERRMSG, ServiceName));
                return;
            }

            // On this failure IsServiceReady stays false and OnServiceReady is never raised for
            // this service.
            if (!ReInput.isReady)
            {
                OnServiceFailed?.Invoke(this, ServiceError.ERROR_SERVICE_INITIALIZATION, (int)TellaDorOrchestratorErrorCodes.ErrorInServiceInitialization,
                    "Rewired is not ready");
                return;
            }

            // The flag is set before the event, so a handler of OnServiceReady already sees the
            // service as ready.
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        public float GetAxis(int actionId)
        {
            return Player.GetAxis(actionId);
        }

        public bool GetButton(int actionId)
        {
            return Player.GetButton(actionId);
        }

        public bool GetButtonDown(int actionId)
        {
            return Player.GetButtonDown(actionId);
        }

        public bool GetButtonUp(int actionId)
        {
            return Player.GetButtonUp(actionId);
        }

        public double GetButtonTimePressed(int actionId)
        {
            return Player.GetButtonTimePressed(actionId);
        }

        public void SubscribeButtonPressed(Action<InputEventData> callback, int actionId)
        {
            Subscribe(callback, actionId, InputActionEventType.ButtonJustPressed);
        }

        public void UnsubscribeButtonPressed(Action<InputEventData> callback, int actionId)
        {
            Unsubscribe(callback, actionId, InputActionEventType.ButtonJustPressed);
        }

        public void SubscribeButtonReleased(Action<InputEventData> callback, int actionId)
        {
            Subscribe(callback, actionId, InputActionEventType.ButtonJustReleased);
        }

        public void UnsubscribeButtonReleased(Action<InputEventData> callback, int actionId)
        {
            Unsubscribe(callback, actionId, InputActionEventType.ButtonJustReleased);
        }

        /// <summary>
        /// AxisActiveOrJustInactive calls the handler in each frame the axis is active and once
        /// more when it becomes inactive, which is what the name's 'zero once' refers to.
        /// </summary>
        public void SubscribeAxisWithZeroOnce(Action<InputEventData> callback, int actionId)
        {
            Subscribe(callback, actionId, InputActionEventType.AxisActiveOrJustInactive);
        }

        public void UnsubscribeAxisWithZeroOnce(Action<InputEventData> callback, int actionId)
        {
            Unsubscribe(callback, actionId, InputActionEventType.AxisActiveOrJustInactive);
        }

        private void Subscribe(Action<InputEventData> callback, int actionId, InputActionEventType eventType)
        {
            // A null callback is ignored, because the wrapping lambda would otherwise throw on
            // every event.
            if (callback == null)
            {
                return;
            }

            // The tuple key compares delegates by value, so the same method on the same target
            // matches even when passed as a new delegate instance.
            var key = (callback, actionId, eventType);
            if (!subscriptions.TryGetValue(key, out List<Action<InputActionEventData>> delegates))
            {
                // A list is kept because subscribing one callback twice for the same action and
                // event adds two Rewired delegates, and the callback then runs twice per event.
                subscriptions[key] = delegates = new List<Action<InputActionEventData>>();
            }

            // The lambda turns Rewired's event data into an InputEventData with the action id and
            // current axis value, so handlers never touch Rewired types.
            Action<InputActionEventData> rewiredDelegate = data => callback(new InputEventData(data.actionId, data.GetAxis()));
            delegates.Add(rewiredDelegate);
            Player.AddInputEventDelegate(rewiredDelegate, UpdateLoopType.Update, eventType, actionId);
        }

        private void Unsubscribe(Action<InputEventData> callback, int actionId, InputActionEventType eventType)
        {
            if (callback == null)
            {
                return;
            }

            var key = (callback, actionId, eventType);
            // Unsubscribing a callback that was never subscribed does nothing.
            if (!subscriptions.TryGetValue(key, out List<Action<InputActionEventData>> delegates))
            {
                return;
            }

            // The most recently added delegate is removed first: after two identical
            // subscriptions, it takes two unsubscribes to stop the callback.
            Action<InputActionEventData> rewiredDelegate = delegates[delegates.Count - 1];
            delegates.RemoveAt(delegates.Count - 1);
            if (delegates.Count == 0)
            {
                // The emptied entry is dropped, so the dictionary no longer holds a reference to
                // the callback.
                subscriptions.Remove(key);
            }

            Player.RemoveInputEventDelegate(rewiredDelegate, UpdateLoopType.Update, eventType, actionId);
        }
    }
}
