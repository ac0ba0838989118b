/*
 * Activates the SNOW modifier for both SNOW and SNOWY weather, so the two share one SNOW asset
 * from the setting.
 */
namespace TellaDor.Services.EnvironmentService
{
    public class SnowManager : ModifiersManager
    {
        public SnowManager() : base(EnvironmentParams.TModifiers.SNOW)
        {
        }

        public override bool IsActive(EnvironmentConfigurationParams configuration)
        {
            return configuration.CurrentWeather == EnvironmentParams.TWeather.SNOW || configuration.CurrentWeather == EnvironmentParams.TWeather.SNOWY;
        }
    }
}
