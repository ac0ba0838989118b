/*
 * Asset for the AQUAPLANING modifier. It adds no fields, so its type alone is what
 * EnvironmentSetting.GetModifier matches.
 */
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    [CreateAssetMenu(fileName = "AquaplaningModifier.asset", menuName = "Environment/Aquaplaning Modifier", order = 2000)]
    public class AquaplaningModifier : ModifierEnvironment
    {
        public override EnvironmentParams.TModifiers ModifierType => EnvironmentParams.TModifiers.AQUAPLANING;
    }
}
