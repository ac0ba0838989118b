/*
 * Activates the AQUAPLANING modifier only while the AQUAPLANING event is in the configuration's
 * modifier events, whatever the weather.
 */
namespace TellaDor.Services.EnvironmentService
{
    public class AquaplaningManager : ModifiersManager
    {
        public AquaplaningManager() : base(EnvironmentParams.TModifiers.AQUAPLANING)
        {
        }

        public override bool IsActive(EnvironmentConfigurationParams configuration)
        {
            return configuration.CurrentModifierEvents.Contains(EnvironmentParams.TModifier.AQUAPLANING);
        }
    }
}
