/*
 * ScriptableObject base for modifier assets. Each subclass fixes ModifierType, the key that
 * EnvironmentSetting.GetModifier matches.
 */
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    public abstract class ModifierEnvironment : ScriptableObject, IModifierEnvironment
    {
        public abstract EnvironmentParams.TModifiers ModifierType { get; }
    }
}
