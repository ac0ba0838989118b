namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// The values that the exercise's environment takes: time of day, weather and its intensity, wind, the asphalt's and
    /// the ambient's modifiers (the events set on top of the weather) and the modifiers that the environment applies.
    /// The exercise parameters (DAYTIME, WEATHER_TYPE, WEATHER_INTENSITY, WIND_INTENSITY, WIND_DIRECTION) name them.
    /// </summary>
    public static class EnvironmentParams
    {
        public enum TDaytime
        {
            DAY,
            DUSK,
            NIGHT,
            DAWN
        }

        public enum TWeather
        {
            SUNNY,
            CLOUDY,
            RAINY,
            ICY,
            HAIL,
            SNOW,
            CLEAR,
            FOG,
            SNOWY,
            THUNDERSTORM
        }

        public enum TIntensity
        {
            NONE,
            LOW,
            MODERATE,
            HIGH
        }

        public enum TDirection
        {
            NORTH,
            SOUTH,
            EAST,
            WEST
        }

        /// <summary>The events that the instructor or the exercise sets on top of the weather.</summary>
        public enum TModifier
        {
            AQUAPLANING,
            OIL,
            DEGRADEDASPHALT,
            ICYADHERENCE,
            FOG
        }

        /// <summary>The modifiers that the environment applies (one a modifiers manager).</summary>
        public enum TModifiers
        {
            NONE,
            SUNNY,
            CLOUDY,
            RAINY,
            ICY,
            HAIL,
            FOG,
            WIND,
            AQUAPLANING,
            OIL,
            DEGRADED_ASPHALT,
            ICY_ADHERENCE,
            SNOW,
            DAYTIME
        }

        public enum TCirculationDirection
        {
            RIGHT,
            LEFT
        }
    }
}
