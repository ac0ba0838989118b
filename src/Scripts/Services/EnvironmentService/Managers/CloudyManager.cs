/*
 * Activates the CLOUDY modifier only when the weather is CLOUDY; intensity and modifier events are
 * ignored.
 */
namespace TellaDor.Services.EnvironmentService
{
    public class CloudyManager : ModifiersManager
    {
        public CloudyManager() : base(EnvironmentParams.TModifiers.CLOUDY)
        {
        }

        public override bool IsActive(EnvironmentConfigurationParams configuration)
        {
            return configuration.CurrentWeather == EnvironmentParams.TWeather.CLOUDY;
        }
    }
}
