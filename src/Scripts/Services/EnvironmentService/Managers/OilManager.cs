namespace TellaDor.Services.EnvironmentService
{
    /// <summary>Oil on the asphalt, an event.</summary>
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
