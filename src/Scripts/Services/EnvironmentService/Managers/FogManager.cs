/*
 * Activates the FOG modifier for FOG weather, or for the FOG event under any weather. This is the
 * same test IsLowVisibility makes first.
 */
namespace TellaDor.Services.EnvironmentService
{
    public class FogManager : ModifiersManager
    {
        public FogManager() : base(EnvironmentParams.TModifiers.FOG)
        {
        }

        public override bool IsActive(EnvironmentConfigurationParams configuration)
        {
            return configuration.CurrentWeather == EnvironmentParams.TWeather.FOG || configuration.CurrentModifierEvents.Contains(EnvironmentParams.TModifier.FOG);
        }
    }
}
