/*
 * Asset that maps each weather and intensity pair to a WindshieldSetting, with keys compared by
 * WeatherIntensityKey.EqualityComparer. The constructor pre-fills one null entry per pair from
 * EnvironmentConditions.IntensityDefault, so every combination appears for editing.
 */
using Assets.tellador.CommonTools.Utils;
using TellaDor.Services.EnvironmentService;
using System;
using UnityEngine;
using static TellaDor.Services.EnvironmentService.EnvironmentParams;

namespace TellaDor.Vehicles
{
    [Serializable]
    [CreateAssetMenu(fileName = "WindshieldConfig.asset", menuName = "Windshield Config", order = 600)]
    public class WindshieldConfig : ScriptableObject
    {
        [Serializable]
        public class SerializeDictionaryWindshield : SerializeDictionary<WeatherIntensityKey, WindshieldSetting>
        {
            public SerializeDictionaryWindshield()
                : base(new WeatherIntensityKey.EqualityComparer())
            {
            }
        }

        [SerializeField]
        private SerializeDictionaryWindshield _setting = new SerializeDictionaryWindshield();

        public WindshieldConfig()
        {
            var weathers = Enum.GetNames(typeof(TWeather)).Length;
            for (var index = 0; index < weathers; index++)
            {
                // Each index below the count of TWeather names is cast to TWeather and used as a
                // key into IntensityDefault.
                var weather = (TWeather)index;
                var intensities = EnvironmentConditions.IntensityDefault[weather];
                for (var intIndex = 0; intIndex < intensities.Count; intIndex++)
                {
                    var intensity = intensities[intIndex];
                    var weatherIntensityKey = new WeatherIntensityKey(weather, intensity);
                    // Skips pairs already present, so an intensity repeated in the defaults yields
                    // one entry.
                    if (!Setting.ContainsKey(weatherIntensityKey))
                    {
                        Setting.Add(weatherIntensityKey, null);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the serialized field itself, so changes go straight into the asset's data.
        /// </summary>
        public SerializeDictionary<WeatherIntensityKey, WindshieldSetting> Setting
        {
            get { return _setting; }
        }
    }
}
