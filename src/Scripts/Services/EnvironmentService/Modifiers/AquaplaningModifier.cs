using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>Water on the asphalt that lifts the tyres off it: the modifier of the AQUAPLANING event.</summary>
    [CreateAssetMenu(fileName = "AquaplaningModifier.asset", menuName = "Environment/Aquaplaning Modifier", order = 2000)]
    public class AquaplaningModifier : ModifierEnvironment
    {
        public override EnvironmentParams.TModifiers ModifierType => EnvironmentParams.TModifiers.AQUAPLANING;
    }
}
