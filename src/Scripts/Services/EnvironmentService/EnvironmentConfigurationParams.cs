/*
 * Holds the mutable environment state that EnvironmentService writes and that bridges and modifier
 * managers read; IEnvironmentConfiguration exposes it read-only.
 */
using System.Collections.Generic;

namespace TellaDor.Services.EnvironmentService
{
    public class EnvironmentConfigurationParams : IEnvironmentConfiguration
    {
        public EnvironmentParams.TDaytime CurrentDaytime { get; set; }
        public EnvironmentParams.TWeather CurrentWeather { get; set; }
        public EnvironmentParams.TIntensity CurrentIntensity { get; set; }
        public EnvironmentParams.TIntensity CurrentIntensityWind { get; set; }
        public EnvironmentParams.TDirection CurrentDirectionWind { get; set; }
        public float CurrentDaytimeHour { get; set; }
        public int CurrentDegrees { get; set; }

        /// <summary>
        /// A set, so enabling the same modifier event twice keeps a single entry. It is not part of
        /// IEnvironmentConfiguration.
        /// </summary>
        public HashSet<EnvironmentParams.TModifier> CurrentModifierEvents { get; } = new HashSet<EnvironmentParams.TModifier>();

        public List<IModifierEnvironment> ModifiersApplied { get; } = new List<IModifierEnvironment>();

        /// <summary>
        /// Example: DAY at 12 h, RAINY LOW, no wind and 12 degrees gives "daytime DAY (12.0 h),
        /// weather RAINY LOW, wind NONE NORTH, 12 degrees".
        /// </summary>
        public override string ToString()
        {
            return $"daytime {CurrentDaytime} ({CurrentDaytimeHour:F1} h), weather {CurrentWeather} {CurrentIntensity}, " +
                   $"wind {CurrentIntensityWind} {CurrentDirectionWind}, {CurrentDegrees} degrees";
        }
    }
}
