using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>The settings asset of one modifier of the environment, as EnvironmentSetting holds it.</summary>
    public abstract class ModifierEnvironment : ScriptableObject, IModifierEnvironment
    {
        public abstract EnvironmentParams.TModifiers ModifierType { get; }
    }
}
