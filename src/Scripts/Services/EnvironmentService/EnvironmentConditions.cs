/*
 * Maps each TWeather value to the intensities it allows: ungraded weathers allow only NONE, the
 * others allow LOW, MODERATE and HIGH. All ten weathers have an entry.
 */
using System.Collections.Generic;
using static TellaDor.Services.EnvironmentService.EnvironmentParams;

namespace TellaDor.Services.EnvironmentService
{
    public static class EnvironmentConditions
    {
        /// <summary>
        /// The list instances are shared: every weather mapped to None or Graded holds the same
        /// list, so changing one list changes it for all of them.
        /// </summary>
        private static readonly List<TIntensity> None = new List<TIntensity> { TIntensity.NONE };
        private static readonly List<TIntensity> Graded = new List<TIntensity> { TIntensity.LOW, TIntensity.MODERATE, TIntensity.HIGH };

        public static readonly Dictionary<TWeather, List<TIntensity>> IntensityDefault = new Dictionary<TWeather, List<TIntensity>>
        {
            { TWeather.SUNNY, None },
            { TWeather.CLOUDY, None },
            { TWeather.RAINY, Graded },
            { TWeather.ICY, None },
            { TWeather.HAIL, Graded },
            { TWeather.SNOW, Graded },
            { TWeather.CLEAR, None },
            { TWeather.FOG, Graded },
            { TWeather.SNOWY, Graded },
            { TWeather.THUNDERSTORM, Graded }
        };
    }
}
