/*
 * Activates the RAINY modifier for both RAINY and THUNDERSTORM weather, so the two weathers share
 * the same RAINY asset.
 */
namespace TellaDor.Services.EnvironmentService
{
    public class RainyManager : ModifiersManager
    {
        public RainyManager() : base(EnvironmentParams.TModifiers.RAINY)
        {
        }

        public override bool IsActive(EnvironmentConfigurationParams configuration)
        {
            return configuration.CurrentWeather == EnvironmentParams.TWeather.RAINY || configuration.CurrentWeather == EnvironmentParams.TWeather.THUNDERSTORM;
        }
    }
}
