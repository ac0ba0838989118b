namespace TellaDor.Services.EnvironmentService
{
    /// <summary>Ice patches that take the tyres' grip, an event.</summary>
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
