// Stand-in for PlayMaker: Fsm, a finite state machine of states (lists of actions) linked by event transitions, with its states, transitions and events.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public sealed class FsmEvent
    {
        static readonly Dictionary<string, FsmEvent> events = new Dictionary<string, FsmEvent>();
        public static FsmEvent Finished => GetFsmEvent("FINISHED");
        public string Name { get; }
        FsmEvent(string name) { Name = name; }

        public static FsmEvent GetFsmEvent(string name)
        {
            lock (events)
            {
                if (!events.TryGetValue(name, out var e)) events[name] = e = new FsmEvent(name);
                return e;
            }
        }

        public override string ToString() => Name;
    }

    public sealed class FsmTransition
    {
        public FsmEvent FsmEvent { get; }
        public string EventName => FsmEvent.Name;
        public string ToState { get; }
        internal FsmTransition(FsmEvent fsmEvent, string toState) { FsmEvent = fsmEvent; ToState = toState; }
    }

    public sealed class FsmState
    {
        internal readonly List<FsmStateAction> actions = new List<FsmStateAction>();
        internal readonly List<FsmTransition> transitions = new List<FsmTransition>();
        public Fsm Fsm { get; }
        public string Name { get; }
        public FsmStateAction[] Actions => actions.ToArray();
        internal FsmState(Fsm fsm, string name) { Fsm = fsm; Name = name; }
        public override string ToString() => Name;
    }

    public sealed class Fsm
    {
        /// <summary>
        /// The limit is fixed at 1000 here. In PlayMaker, 1000 is only the default for the loop
        /// count, and an FSM can change it in the FSM Inspector.
        /// </summary>
        const int MaxLoops = 1000;
        readonly List<FsmState> states = new List<FsmState>();
        readonly List<FsmTransition> globalTransitions = new List<FsmTransition>();
        int entries, depth;
        bool halted;

        internal Fsm(MonoBehaviour owner) { Owner = owner; }

        public string Name { get; set; } = "FSM";
        public MonoBehaviour Owner { get; }
        public GameObject GameObject => Owner ? Owner.gameObject : null;
        public FsmVariables Variables { get; private set; } = new FsmVariables();
        public string StartState { get; set; }
        public FsmState[] States => states.ToArray();
        public FsmState ActiveState { get; private set; }
        public string ActiveStateName => ActiveState?.Name ?? "";
        public bool Started { get; private set; }
        public bool HandleLateUpdate { get; set; }

        public FsmState GetState(string name) => states.Find(s => s.Name == name);

        public FsmState AddState(string name, params FsmStateAction[] actions)
        {
            if (GetState(name) != null) throw new ArgumentException($"FSM '{Name}' already has a state '{name}'");
            var state = new FsmState(this, name);
            states.Add(state);
            StartState ??= name;
            foreach (var action in actions) AddAction(state, action);
            return state;
        }

        // A state built in code gets one more action
        public void AddAction(FsmState state, FsmStateAction action)
        {
            action.Bind(state);
            state.actions.Add(action);
            if (action.Overrides(nameof(FsmStateAction.OnLateUpdate))) HandleLateUpdate = true;
            action.OnPreprocess();
        }

        public void AddTransition(string fromState, string eventName, string toState)
        {
            var from = GetState(fromState) ?? throw new ArgumentException($"FSM '{Name}' has no state '{fromState}'");
            from.transitions.Add(new FsmTransition(FsmEvent.GetFsmEvent(eventName), toState));
        }

        public void AddGlobalTransition(string eventName, string toState) =>
            globalTransitions.Add(new FsmTransition(FsmEvent.GetFsmEvent(eventName), toState));

        public void Event(string eventName)
        {
            if (eventName != null) Event(FsmEvent.GetFsmEvent(eventName));
        }

        public void Event(FsmEvent fsmEvent)
        {
            if (fsmEvent == null || halted || !Owner || !Owner.isActiveAndEnabled) return;
            if (!Started) Start();
            var transition = ActiveState?.transitions.Find(t => t.FsmEvent == fsmEvent) ?? globalTransitions.Find(t => t.FsmEvent == fsmEvent);
            if (transition == null) return;
            var target = GetState(transition.ToState);
            if (target == null) Debug.LogError($"FSM '{Name}': event '{fsmEvent.Name}' leads to a missing state '{transition.ToState}'");
            else SwitchState(target);
        }

        public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault) =>
            ownerDefault?.GameObject != null && ownerDefault.GameObject.Value ? ownerDefault.GameObject.Value : GameObject;

        internal void Start()
        {
            if (Started) return;
            Started = true;
            var start = GetState(StartState) ?? states.FirstOrDefault();
            if (start != null) SwitchState(start);
        }

        internal void Update() => Run(a => a.OnUpdate(), true);

        internal void LateUpdate()
        {
            if (HandleLateUpdate) Run(a => a.OnLateUpdate(), false);
        }

        // Leaves the active state (OnExit of its actions) without entering another one.
        internal void Stop()
        {
            if (ActiveState == null) return;
            var old = ActiveState;
            ActiveState = null;
            entries++;
            foreach (var action in old.actions.ToArray()) Call(action, a => a.OnExit());
        }

        // Calls the unfinished actions of the active state until one of them switches state, then sends FINISHED if all have finished.
        void Run(Action<FsmStateAction> message, bool checkFinished)
        {
            var state = ActiveState;
            if (state == null || halted) return;
            int entry = entries;
            foreach (var action in state.actions.ToArray())
            {
                if (action.Finished) continue;
                Call(action, message);
                if (entry != entries) return;
            }
            if (checkFinished && state.actions.All(a => a.Finished)) Event(FsmEvent.Finished);
        }

        void SwitchState(FsmState target)
        {
            if (depth >= MaxLoops)
            {
                Debug.LogError($"FSM '{Name}': more than {MaxLoops} state switches in one go (a loop?), FSM halted before '{target.Name}'");
                halted = true;
                return;
            }
            depth++;
            try
            {
                Stop();
                ActiveState = target;
                Debug.Log($"FSM '{Name}': state '{target.Name}'");
                int entry = ++entries;
                foreach (var action in target.actions) action.Finished = false;
                foreach (var action in target.actions.ToArray())
                {
                    Call(action, a => a.OnEnter());
                    if (entry != entries) return;
                }
                if (target.actions.All(a => a.Finished)) Event(FsmEvent.Finished);
            }
            finally { depth--; }
        }

        // An action that throws is logged, as Unity logs an exception in a message, and the FSM goes on.
        void Call(FsmStateAction action, Action<FsmStateAction> message)
        {
            try { message(action); }
            catch (Exception e) { Debug.LogException(e, Owner); }
        }

        // A copy of the graph for a clone of the component (a prefab instance): its own variables, states and actions.
        internal Fsm CopyFor(MonoBehaviour owner)
        {
            var map = new Dictionary<object, object>();
            var copy = new Fsm(owner) { Name = Name, StartState = StartState, HandleLateUpdate = HandleLateUpdate, Variables = Variables.Copy(map) };
            foreach (var s in states) copy.AddState(s.Name, s.actions.Select(a => a.Copy(map)).ToArray());
            foreach (var s in states) foreach (var t in s.transitions) copy.AddTransition(s.Name, t.EventName, t.ToState);
            foreach (var t in globalTransitions) copy.AddGlobalTransition(t.EventName, t.ToState);
            return copy;
        }
    }
}
