/*
 * Activates the SUNNY modifier for both SUNNY and CLEAR weather, so the two use the same SUNNY
 * asset.
 */
namespace TellaDor.Services.EnvironmentService
{
    public class SunnyManager : ModifiersManager
    {
        public SunnyManager() : base(EnvironmentParams.TModifiers.SUNNY)
        {
        }

        public override bool IsActive(EnvironmentConfigurationParams configuration)
        {
            return configuration.CurrentWeather == EnvironmentParams.TWeather.SUNNY || configuration.CurrentWeather == EnvironmentParams.TWeather.CLEAR;
        }
    }
}
