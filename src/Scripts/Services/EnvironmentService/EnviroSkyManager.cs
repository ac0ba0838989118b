/*
 * Bridges the environment configuration to the Enviro sky system. Initialize runs the base setup,
 * loads the EnviroSkySetting from configuration, then signals readiness. Apply sets the time of
 * day from the configured hour and switches to the weather preset mapped from the current weather.
 * SetActive shows or hides the sky object.
 */
using TellaDor.Configuration;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    public class EnviroSkyManager : EnvironmentBridgeManager
    {
        private readonly EnviroSkyMgr _enviroSkyMgr;
        private readonly EnviroSky _enviroSky;
        private EnviroSkySetting _enviroSkySetting;

        public EnviroSkyManager(IConfiguration configuration, EnviroSkyMgr enviroSkyMgr, EnviroSky enviroSky) : base(configuration)
        {
            _enviroSkyMgr = enviroSkyMgr;
            _enviroSky = enviroSky;
        }

        public override void Initialize(EnvironmentConfigurationParams environmentConfiguration, Transform transform)
        {
            base.Initialize(environmentConfiguration, transform);
            _enviroSkySetting = _configuration.GetSetting<EnviroSkySetting>();
            // Readiness is sent only after the setting is loaded, so any Apply call that follows
            // finds the preset table in place.
            SendBridgeReady();
        }

        public override void Apply(EnvironmentParams.TDaytime daytime)
        {
            // The hour is set before the weather lookup, so it takes effect even when no preset is
            // found.
            _enviroSkyMgr.SetTimeOfDay(_environmentConfiguration.CurrentDaytimeHour);
            string preset = ObjectUtil.IsNull(_enviroSkySetting) ? null : _enviroSkySetting.GetWeatherPreset(_environmentConfiguration.CurrentWeather);
            // A missing setting, or a weather past the end of the preset array, leaves the current
            // weather unchanged and logs a warning.
            if (preset == null)
            {
                Debug.LogWarning($"EnviroSkyManager No weather preset for {_environmentConfiguration.CurrentWeather}");
                return;
            }

            _enviroSkyMgr.ChangeWeather(preset);
        }

        public override void SetActive(bool isOn)
        {
            // Toggles the whole EnviroSky GameObject rather than a single component.
            _enviroSky.gameObject.SetActive(isOn);
        }
    }
}
