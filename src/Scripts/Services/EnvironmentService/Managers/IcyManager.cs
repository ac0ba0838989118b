/*
 * Activates the ICY modifier only for ICY weather, never for the ICYADHERENCE event.
 */
namespace TellaDor.Services.EnvironmentService
{
    public class IcyManager : ModifiersManager
    {
        public IcyManager() : base(EnvironmentParams.TModifiers.ICY)
        {
        }

        public override bool IsActive(EnvironmentConfigurationParams configuration)
        {
            return configuration.CurrentWeather == EnvironmentParams.TWeather.ICY;
        }
    }
}
