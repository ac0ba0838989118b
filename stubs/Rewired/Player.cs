// Stand-in for Rewired (input devices): a player's actions, sampled once a frame from its custom controllers and host-set values.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rewired
{
    public enum UpdateLoopType { Update, FixedUpdate, OnGUI }

    public enum InputActionEventType
    {
        Update, ButtonPressed, ButtonJustPressed, ButtonJustReleased, ButtonUnpressed, AxisActive, AxisInactive, AxisActiveOrJustInactive
    }

    public sealed class Player
    {
        sealed class ActionState { public float value, prev; public double pressedAt; }
        sealed class EventDelegate { public Action<InputActionEventData> callback; public UpdateLoopType loop; public InputActionEventType type; public int actionId; }

        const float ButtonDeadZone = 0.5f;
        static readonly ActionState Idle = new ActionState();
        readonly Dictionary<int, ActionState> states = new Dictionary<int, ActionState>();
        readonly Dictionary<int, float> hostValues = new Dictionary<int, float>();
        readonly List<EventDelegate> delegates = new List<EventDelegate>();

        internal Player(int id, string name)
        {
            this.id = id;
            this.name = name;
            controllers = new ControllerHelper(this);
        }

        public int id { get; }
        public string name { get; }
        public ControllerHelper controllers { get; }

        public bool isPlaying { get; set; } = true;

        // --- Stand-in only: what the host or a test feeds in place of devices; it is read at the next frame's input update.
        public void SetActionValue(int actionId, float value) => hostValues[actionId] = value;
        public void SetActionValue(int actionId, bool pressed) => SetActionValue(actionId, pressed ? 1f : 0f);
        public void SetActionValue(string actionName, float value) => SetActionValue(IdOrThrow(actionName), value);
        public void SetActionValue(string actionName, bool pressed) => SetActionValue(IdOrThrow(actionName), pressed);
        public void ClearActionValues() => hostValues.Clear();

        public float GetAxis(int actionId) => State(actionId).value;
        public float GetAxis(string actionName) => GetAxis(Id(actionName));
        public bool GetButton(int actionId) => On(State(actionId).value);
        public bool GetButton(string actionName) => GetButton(Id(actionName));
        public bool GetButtonDown(int actionId) { var s = State(actionId); return On(s.value) && !On(s.prev); }
        public bool GetButtonDown(string actionName) => GetButtonDown(Id(actionName));
        public bool GetButtonUp(int actionId) { var s = State(actionId); return !On(s.value) && On(s.prev); }
        public bool GetButtonUp(string actionName) => GetButtonUp(Id(actionName));

        public double GetButtonTimePressed(int actionId) { var s = State(actionId); return On(s.value) ? Time.unscaledTime - s.pressedAt : 0d; }
        public double GetButtonTimePressed(string actionName) => GetButtonTimePressed(Id(actionName));

        public void AddInputEventDelegate(Action<InputActionEventData> callback, UpdateLoopType updateLoop, InputActionEventType eventType, int actionId) =>
            delegates.Add(new EventDelegate { callback = callback, loop = updateLoop, type = eventType, actionId = actionId });
        public void AddInputEventDelegate(Action<InputActionEventData> callback, UpdateLoopType updateLoop, InputActionEventType eventType, string actionName) =>
            AddInputEventDelegate(callback, updateLoop, eventType, IdOrThrow(actionName));
        public void RemoveInputEventDelegate(Action<InputActionEventData> callback, UpdateLoopType updateLoop, InputActionEventType eventType, int actionId) =>
            delegates.RemoveAll(d => d.callback == callback && d.loop == updateLoop && d.type == eventType && d.actionId == actionId);

        static bool On(float v) => v > ButtonDeadZone;
        static int Id(string actionName) => ReInput.mapping.GetActionId(actionName);

        static int IdOrThrow(string actionName)
        {
            int id = Id(actionName);
            return id >= 0 ? id : throw new ArgumentException("No Rewired action named '" + actionName + "'.", nameof(actionName));
        }

        ActionState State(int actionId)
        {
            ReInput.Tick();
            return states.TryGetValue(actionId, out var s) ? s : Idle;
        }

        // Samples this frame's action values.
        internal void Update()
        {
            // Host-set values and mapped elements both feed an action, and the one of largest
            // magnitude wins: a host 0.3 and an element 0.8 give 0.8, a host -1 and an element 0.5
            // give -1, before the clamp to -1..1.
            var values = new Dictionary<int, float>(hostValues);
            foreach (var map in controllers.maps.list)
            {
                if (!map.enabled || !map.controller.enabled) continue;
                foreach (var aem in map.AllMaps)
                    if (!values.TryGetValue(aem.actionId, out var v) || Math.Abs(aem.value) > Math.Abs(v)) values[aem.actionId] = aem.value;
            }
            foreach (var actionId in states.Keys.Union(values.Keys).ToList())
            {
                if (!states.TryGetValue(actionId, out var s)) states[actionId] = s = new ActionState();
                s.prev = s.value;
                s.value = values.TryGetValue(actionId, out var v) ? Mathf.Clamp(v, -1f, 1f) : 0f;
                if (On(s.value) && !On(s.prev)) s.pressedAt = Time.unscaledTime;
            }
        }

        internal void Dispatch()
        {
            // Every delegate fires whenever Dispatch runs, whatever update loop it was added for;
            // the loop only travels on in the event data, whereas Rewired raises each delegate in
            // its own loop.
            foreach (var d in delegates.ToArray())
                foreach (var actionId in d.actionId >= 0 ? new[] { d.actionId } : states.Keys.ToArray())
                    if (Fires(d.type, states.TryGetValue(actionId, out var s) ? s : Idle))
                        d.callback(new InputActionEventData(this, actionId, d.type, d.loop));
        }

        static bool Fires(InputActionEventType type, ActionState s)
        {
            switch (type)
            {
                case InputActionEventType.ButtonPressed: return On(s.value);
                case InputActionEventType.ButtonJustPressed: return On(s.value) && !On(s.prev);
                case InputActionEventType.ButtonJustReleased: return !On(s.value) && On(s.prev);
                case InputActionEventType.ButtonUnpressed: return !On(s.value);
                case InputActionEventType.AxisActive: return s.value != 0f;
                case InputActionEventType.AxisInactive: return s.value == 0f;
                case InputActionEventType.AxisActiveOrJustInactive: return s.value != 0f || s.prev != 0f;
                default: return true;
            }
        }

        public sealed class ControllerHelper
        {
            readonly Player player;
            readonly List<CustomController> custom = new List<CustomController>();
            internal ControllerHelper(Player player) { this.player = player; }

            public MapHelper maps { get; } = new MapHelper();

            public void AddController(Controller controller, bool removeFromOtherPlayers)
            {
                // Only custom controllers are taken and any other is ignored, unlike Rewired,
                // which assigns joysticks this way too.
                if (!(controller is CustomController c) || custom.Contains(c)) return;
                if (removeFromOtherPlayers)
                    foreach (var p in ReInput.players.list) if (p != player) p.controllers.RemoveController(c);
                custom.Add(c);
                maps.list.Add(new ControllerMap(c));
            }

            public void RemoveController(Controller controller)
            {
                if (custom.Remove(controller as CustomController)) maps.list.RemoveAll(m => m.controller == controller);
            }

            public sealed class MapHelper
            {
                internal readonly List<ControllerMap> list = new List<ControllerMap>();
                public IEnumerable<ControllerMap> GetAllMaps(ControllerType controllerType) => list.Where(m => m.controllerType == controllerType);

                public void SetMapsEnabled(bool state, string categoryName)
                {
                    foreach (var map in list.Where(m => m.categoryName == categoryName)) map.enabled = state;
                }
            }
        }
    }

    public readonly struct InputActionEventData
    {
        internal InputActionEventData(Player player, int actionId, InputActionEventType eventType, UpdateLoopType updateLoop)
        {
            this.player = player;
            this.actionId = actionId;
            this.eventType = eventType;
            this.updateLoop = updateLoop;
        }

        public readonly int actionId;
        public readonly InputActionEventType eventType;
        public readonly UpdateLoopType updateLoop;
        public Player player { get; }

        public float GetAxis() => player.GetAxis(actionId);
    }
}
