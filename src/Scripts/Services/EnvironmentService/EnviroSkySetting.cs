/*
 * Scenery setting asset that maps each EnvironmentParams.TWeather value to an Enviro weather
 * preset name by its position in WeatherPresets. GetWeatherPreset uses the enum's integer value as
 * the index.
 */
using TellaDor.Services.SceneryService;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    [CreateAssetMenu(fileName = "EnviroSkySetting.asset", menuName = "ScenerySetting/EnviroSky Setting", order = 2000)]
    public class EnviroSkySetting : ScenerySetting
    {
        [Tooltip("The Enviro weather preset of each weather, by EnvironmentParams.TWeather")]
        public string[] WeatherPresets = { "Clear Sky", "Cloudy 2", "Rain", "Cloudy 1", "Hail", "Snow", "Clear Sky", "Foggy", "Heavy Snow", "Storm" };

        public string GetWeatherPreset(EnvironmentParams.TWeather weather)
        {
            int index = (int)weather;
            // An index at or past the array's length gives null, which EnviroSkyManager treats as
            // no preset: with ten entries, value 10 returns null.
            return index < WeatherPresets.Length ? WeatherPresets[index] : null;
        }
    }
}
