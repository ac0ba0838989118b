/*
 * Activates the OIL modifier while the OIL event is enabled in the configuration, regardless of
 * weather.
 */
namespace TellaDor.Services.EnvironmentService
{
    public class OilManager : ModifiersManager
    {
        public OilManager() : base(EnvironmentParams.TModifiers.OIL)
        {
        }

        public override bool IsActive(EnvironmentConfigurationParams configuration)
        {
            return configuration.CurrentModifierEvents.Contains(EnvironmentParams.TModifier.OIL);
        }
    }
}
