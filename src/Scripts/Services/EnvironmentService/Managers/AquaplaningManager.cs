namespace TellaDor.Services.EnvironmentService
{
    /// <summary>Water on the asphalt, an event.</summary>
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
