// Stand-in for PlayMaker: FSM variables (named values that an FSM's actions share) and the owner-or-other GameObject option.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    /// <summary>
    /// A variable here carries no name, unlike PlayMaker's NamedVariable, which has a Name. Names
    /// live only in the FsmVariables key, so a variable made by an implicit conversion has no name
    /// at all.
    /// </summary>
    public abstract class NamedVariable
    {
        internal abstract object RawValue { get; }
        internal NamedVariable Copy() => (NamedVariable)MemberwiseClone();
        public override string ToString() => RawValue?.ToString() ?? "None";
    }

    public class FsmFloat : NamedVariable
    {
        public float Value { get; set; }
        internal override object RawValue => Value;
        public static implicit operator FsmFloat(float value) => new FsmFloat { Value = value };
    }

    public class FsmBool : NamedVariable
    {
        public bool Value { get; set; }
        internal override object RawValue => Value;
        public static implicit operator FsmBool(bool value) => new FsmBool { Value = value };
    }

    public class FsmString : NamedVariable
    {
        public string Value { get; set; } = "";
        internal override object RawValue => Value;
    }

    public class FsmGameObject : NamedVariable
    {
        public GameObject Value { get; set; }
        internal override object RawValue => Value;
    }

    public class FsmObject : NamedVariable
    {
        public UnityEngine.Object Value { get; set; }
        internal override object RawValue => Value;
    }

    public class FsmOwnerDefault
    {
        public FsmGameObject GameObject { get; set; } = new FsmGameObject();
    }

    public class FsmVariables
    {
        readonly Dictionary<(Type, string), NamedVariable> variables = new Dictionary<(Type, string), NamedVariable>();

        public T GetVariable<T>(string name) where T : NamedVariable, new()
        {
            if (FindVariable<T>(name) is T found) return found;
            var created = new T();
            variables[(typeof(T), name)] = created;
            return created;
        }

        public T FindVariable<T>(string name) where T : NamedVariable =>
            variables.TryGetValue((typeof(T), name ?? ""), out var v) ? (T)v : null;

        public FsmBool GetFsmBool(string name) => GetVariable<FsmBool>(name);
        public FsmGameObject GetFsmGameObject(string name) => GetVariable<FsmGameObject>(name);
        public FsmObject GetFsmObject(string name) => GetVariable<FsmObject>(name);
        public FsmString FindFsmString(string name) => FindVariable<FsmString>(name);

        // A copy for a cloned FSM; the map sends each old variable to its copy so that cloned actions can be rebound.
        internal FsmVariables Copy(Dictionary<object, object> map)
        {
            var copy = new FsmVariables();
            foreach (var pair in variables) copy.variables[pair.Key] = (NamedVariable)(map[pair.Value] = pair.Value.Copy());
            return copy;
        }
    }
}
