/*
 * Activates the DEGRADED_ASPHALT modifier while the DEGRADEDASPHALT event is enabled; the two
 * enums spell the name differently.
 */
namespace TellaDor.Services.EnvironmentService
{
    public class DegradedAsphaltManager : ModifiersManager
    {
        public DegradedAsphaltManager() : base(EnvironmentParams.TModifiers.DEGRADED_ASPHALT)
        {
        }

        public override bool IsActive(EnvironmentConfigurationParams configuration)
        {
            return configuration.CurrentModifierEvents.Contains(EnvironmentParams.TModifier.DEGRADEDASPHALT);
        }
    }
}
