/*
 * Read-only view of the environment state: time of day and its hour, weather and intensity, wind,
 * temperature, and the modifiers currently applied. The returned list itself can still be
 * modified.
 */
using System.Collections.Generic;

namespace TellaDor.Services.EnvironmentService
{
    public interface IEnvironmentConfiguration
    {
        EnvironmentParams.TDaytime CurrentDaytime { get; }
        EnvironmentParams.TWeather CurrentWeather { get; }
        EnvironmentParams.TIntensity CurrentIntensity { get; }
        EnvironmentParams.TIntensity CurrentIntensityWind { get; }
        EnvironmentParams.TDirection CurrentDirectionWind { get; }

        float CurrentDaytimeHour { get; }

        int CurrentDegrees { get; }

        List<IModifierEnvironment> ModifiersApplied { get; }
    }
}
