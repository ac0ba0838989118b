/*
 * Activates the HAIL modifier only for HAIL weather, at any intensity.
 */
namespace TellaDor.Services.EnvironmentService
{
    public class HailManager : ModifiersManager
    {
        public HailManager() : base(EnvironmentParams.TModifiers.HAIL)
        {
        }

        public override bool IsActive(EnvironmentConfigurationParams configuration)
        {
            return configuration.CurrentWeather == EnvironmentParams.TWeather.HAIL;
        }
    }
}
