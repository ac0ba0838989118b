using System.Collections.Generic;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>The environment as it stands: time of day, weather, wind, temperature and the modifiers applied.</summary>
    public interface IEnvironmentConfiguration
    {
        EnvironmentParams.TDaytime CurrentDaytime { get; }
        EnvironmentParams.TWeather CurrentWeather { get; }
        EnvironmentParams.TIntensity CurrentIntensity { get; }
        EnvironmentParams.TIntensity CurrentIntensityWind { get; }
        EnvironmentParams.TDirection CurrentDirectionWind { get; }

        /// <summary>The hour of the day (0-24).</summary>
        float CurrentDaytimeHour { get; }

        /// <summary>The air's temperature, in degrees Celsius.</summary>
        int CurrentDegrees { get; }

        List<IModifierEnvironment> ModifiersApplied { get; }
    }
}
