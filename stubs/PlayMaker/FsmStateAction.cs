// Stand-in for PlayMaker: FsmStateAction, the base of the actions that an FSM state runs.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public abstract class FsmStateAction
    {
        public Fsm Fsm { get; private set; }
        public FsmState State { get; private set; }
        public bool Finished { get; internal set; }

        public void Finish() => Finished = true;

        public virtual void OnPreprocess() { }
        public virtual void OnEnter() { }
        public virtual void OnUpdate() { }
        public virtual void OnLateUpdate() { }
        public virtual void OnExit() { }

        internal bool Overrides(string method) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null).DeclaringType != typeof(FsmStateAction);

        // Fields of variable types that Unity would serialize never stay null, as in an action made in the editor.
        internal void Bind(FsmState state)
        {
            Fsm = state.Fsm;
            State = state;
            foreach (var f in VariableFields())
                if (f.GetValue(this) == null && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                    f.SetValue(this, Activator.CreateInstance(f.FieldType));
        }

        // A copy for a cloned FSM: FSM variables are rebound to the clone's ones, the action's own values are copied.
        internal FsmStateAction Copy(Dictionary<object, object> map)
        {
            var copy = (FsmStateAction)MemberwiseClone();
            copy.Fsm = null;
            copy.State = null;
            copy.Finished = false;
            foreach (var f in VariableFields())
            {
                var value = f.GetValue(this);
                if (value is NamedVariable v) f.SetValue(copy, map.TryGetValue(v, out var bound) ? bound : v.Copy());
                else if (value is FsmOwnerDefault o)
                    f.SetValue(copy, new FsmOwnerDefault { GameObject = o.GameObject == null ? null : map.TryGetValue(o.GameObject, out var g) ? (FsmGameObject)g : (FsmGameObject)o.GameObject.Copy() });
            }
            return copy;
        }

        IEnumerable<FieldInfo> VariableFields()
        {
            for (var t = GetType(); t != typeof(FsmStateAction); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.FieldType.IsAbstract && (typeof(NamedVariable).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(FsmOwnerDefault)))
                        yield return f;
        }
    }
}
