/*
 * Turns the environment's active modifiers into one grip factor. Each modifier maps to an
 * inspector-set value and the lowest value wins, with 1 meaning full grip.
 */
using TellaDor.Services.EnvironmentService;
using UnityEngine;

namespace VehicleDynamics
{
    public class ExtendedGroundMaterialManager : MonoBehaviour
    {
        /// <summary>
        /// Grip multipliers for each weather or surface modifier, set in the inspector; values
        /// below 1 reduce grip.
        /// </summary>
        public float rainyGrip = 0.8f;
        public float snowGrip = 0.5f;
        public float icyGrip = 0.3f;
        public float hailGrip = 0.7f;
        public float aquaplaningGrip = 0.4f;
        public float oilGrip = 0.5f;
        public float degradedAsphaltGrip = 0.85f;
        public float icyAdherenceGrip = 0.4f;

        public float GripFactor { get; private set; } = 1f;

        public void Apply(IEnvironmentConfiguration configuration)
        {
            // Starts at full grip, so an empty modifier list leaves 1. Taking the minimum means
            // rain (0.8) plus ice (0.3) gives 0.3, not their product.
            float grip = 1f;
            foreach (IModifierEnvironment modifier in configuration.ModifiersApplied)
            {
                grip = Mathf.Min(grip, Grip(modifier.ModifierType));
            }

            GripFactor = grip;
        }

        private float Grip(EnvironmentParams.TModifiers modifier)
        {
            switch (modifier)
            {
                case EnvironmentParams.TModifiers.RAINY: return rainyGrip;
                case EnvironmentParams.TModifiers.SNOW: return snowGrip;
                case EnvironmentParams.TModifiers.ICY: return icyGrip;
                case EnvironmentParams.TModifiers.HAIL: return hailGrip;
                case EnvironmentParams.TModifiers.AQUAPLANING: return aquaplaningGrip;
                case EnvironmentParams.TModifiers.OIL: return oilGrip;
                case EnvironmentParams.TModifiers.DEGRADED_ASPHALT: return degradedAsphaltGrip;
                case EnvironmentParams.TModifiers.ICY_ADHERENCE: return icyAdherenceGrip;
                // Modifiers not listed here leave grip untouched.
                default: return 1f;
            }
        }
    }
}
