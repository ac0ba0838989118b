/*
 * Activates the ICY_ADHERENCE modifier while the ICYADHERENCE event is enabled, independent of ICY
 * weather.
 */
namespace TellaDor.Services.EnvironmentService
{
    public class IcyAdherenceManager : ModifiersManager
    {
        public IcyAdherenceManager() : base(EnvironmentParams.TModifiers.ICY_ADHERENCE)
        {
        }

        public override bool IsActive(EnvironmentConfigurationParams configuration)
        {
            return configuration.CurrentModifierEvents.Contains(EnvironmentParams.TModifier.ICYADHERENCE);
        }
    }
}
