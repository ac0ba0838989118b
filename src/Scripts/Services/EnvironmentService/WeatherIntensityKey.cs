/*
 * Serializable pair of weather and intensity, with a comparer that lets it key a dictionary by
 * value instead of by reference. The hash is the weather ordinal times 16 plus the intensity
 * ordinal: RAINY (2) with HIGH (3) gives 35. Since intensities stay under 16, distinct pairs get
 * distinct hashes.
 */
using System;
using System.Collections.Generic;

namespace TellaDor.Services.EnvironmentService
{
    [Serializable]
    public class WeatherIntensityKey
    {
        public class EqualityComparer : IEqualityComparer<WeatherIntensityKey>
        {
            public bool Equals(WeatherIntensityKey x, WeatherIntensityKey y)
            {
                return ReferenceEquals(x, y) || (x != null && y != null && x.Weather == y.Weather && x.Intensity == y.Intensity);
            }

            public int GetHashCode(WeatherIntensityKey obj)
            {
                return (int)obj.Weather * 16 + (int)obj.Intensity;
            }
        }

        public EnvironmentParams.TWeather Weather;
        public EnvironmentParams.TIntensity Intensity;

        public WeatherIntensityKey(EnvironmentParams.TWeather weather, EnvironmentParams.TIntensity intensity)
        {
            Weather = weather;
            Intensity = intensity;
        }
    }
}
