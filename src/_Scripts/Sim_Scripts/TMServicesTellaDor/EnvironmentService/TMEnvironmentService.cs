/*
 * Fixes the Training Manager environment to DAY, SUNNY weather, intensity NONE, wind intensity
 * NONE and wind direction NORTH. Each value is parsed from its enum member name on every call, so
 * renaming one of those members makes Enum.Parse throw here.
 */
using System;
using TellaDor.Services.EnvironmentService;

public class TMEnvironmentService : EnvironmentService
{
    protected override void SetContextVariables()
    {
        base._environmentConfigurationOverride.CurrentDaytime = (EnvironmentParams.TDaytime)Enum.Parse(typeof(EnvironmentParams.TDaytime), "DAY");
        base._environmentConfigurationOverride.CurrentWeather = (EnvironmentParams.TWeather)Enum.Parse(typeof(EnvironmentParams.TWeather), "SUNNY");
        base._environmentConfigurationOverride.CurrentIntensity = (EnvironmentParams.TIntensity)Enum.Parse(typeof(EnvironmentParams.TIntensity), "NONE");
        base._environmentConfigurationOverride.CurrentIntensityWind = (EnvironmentParams.TIntensity)Enum.Parse(typeof(EnvironmentParams.TIntensity), "NONE");
        base._environmentConfigurationOverride.CurrentDirectionWind = (EnvironmentParams.TDirection)Enum.Parse(typeof(EnvironmentParams.TDirection), "NORTH");
    }
}
