using System.Collections.Generic;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>The environment's configuration, as the exercise sets it and the environment service applies it.</summary>
    public class EnvironmentConfigurationParams : IEnvironmentConfiguration
    {
        public EnvironmentParams.TDaytime CurrentDaytime { get; set; }
        public EnvironmentParams.TWeather CurrentWeather { get; set; }
        public EnvironmentParams.TIntensity CurrentIntensity { get; set; }
        public EnvironmentParams.TIntensity CurrentIntensityWind { get; set; }
        public EnvironmentParams.TDirection CurrentDirectionWind { get; set; }
        public float CurrentDaytimeHour { get; set; }
        public int CurrentDegrees { get; set; }

        /// <summary>The events set on top of the weather (oil, aquaplaning, fog...).</summary>
        public HashSet<EnvironmentParams.TModifier> CurrentModifierEvents { get; } = new HashSet<EnvironmentParams.TModifier>();

        public List<IModifierEnvironment> ModifiersApplied { get; } = new List<IModifierEnvironment>();

        public override string ToString()
        {
            return $"daytime {CurrentDaytime} ({CurrentDaytimeHour:F1} h), weather {CurrentWeather} {CurrentIntensity}, " +
                   $"wind {CurrentIntensityWind} {CurrentDirectionWind}, {CurrentDegrees} degrees";
        }
    }
}
