/*
 * Bridge that turns the chosen time of day and weather into an hour and a temperature, reading
 * both tables from the EnvironmentSetting.
 */
using TellaDor.Configuration;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    public class EnvironmentManager : EnvironmentBridgeManager
    {
        private EnvironmentSetting _setting;

        public EnvironmentManager(IConfiguration configuration) : base(configuration)
        {
        }

        public override void Initialize(EnvironmentConfigurationParams environmentConfiguration, Transform transform)
        {
            base.Initialize(environmentConfiguration, transform);
            _setting = _configuration.GetSetting<EnvironmentSetting>();
            // Signals ready at once because this bridge waits for nothing else; the base signals
            // only after a pending scenery service becomes ready.
            SendBridgeReady();
        }

        public override void Apply(EnvironmentParams.TDaytime daytime)
        {
            if (ObjectUtil.IsNull(_setting))
            {
                Debug.LogWarning("EnvironmentManager No EnvironmentSetting: the hour and the temperature stay as they are");
                return;
            }

            // Both arrays are indexed by enum ordinal, so they need an entry for every TDaytime
            // and TWeather value. Example: DUSK (1) with the default table gives 19.5.
            _environmentConfiguration.CurrentDaytimeHour = _setting.DaytimeHours[(int)daytime];
            _environmentConfiguration.CurrentDegrees = _setting.WeatherDegrees[(int)_environmentConfiguration.CurrentWeather];
        }
    }
}
