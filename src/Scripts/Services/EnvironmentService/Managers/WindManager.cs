namespace TellaDor.Services.EnvironmentService
{
    /// <summary>Wind when the wind blows.</summary>
    public class WindManager : ModifiersManager
    {
        public WindManager() : base(EnvironmentParams.TModifiers.WIND)
        {
        }

        public override bool IsActive(EnvironmentConfigurationParams configuration)
        {
            return configuration.CurrentIntensityWind != EnvironmentParams.TIntensity.NONE;
        }
    }
}
