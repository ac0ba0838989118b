namespace TellaDor.Services.EnvironmentService
{
    /// <summary>Fog, as the weather or as an event on top of it.</summary>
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
