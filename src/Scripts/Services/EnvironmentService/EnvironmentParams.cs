/*
 * Enums that describe the environment. TModifier lists the event modifiers toggled on a
 * configuration, while TModifiers names the modifier kinds that managers and setting assets match
 * on.
 */
namespace TellaDor.Services.EnvironmentService
{
    public static class EnvironmentParams
    {
        /// <summary>
        /// The ordinals index EnvironmentSetting.DaytimeHours, so reordering or inserting values
        /// changes which hour each daytime gets.
        /// </summary>
        public enum TDaytime
        {
            DAY,
            DUSK,
            NIGHT,
            DAWN
        }

        /// <summary>
        /// The ordinals index EnvironmentSetting.WeatherDegrees and feed WeatherIntensityKey
        /// hashes, so the order of values matters.
        /// </summary>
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

        public enum TModifier
        {
            AQUAPLANING,
            OIL,
            DEGRADEDASPHALT,
            ICYADHERENCE,
            FOG
        }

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
