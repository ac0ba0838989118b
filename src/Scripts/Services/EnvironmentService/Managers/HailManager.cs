namespace TellaDor.Services.EnvironmentService
{
    /// <summary>Hail when it hails.</summary>
    public class HailManager : ModifiersManager
    {
        public HailManager() : base(EnvironmentParams.TModifiers.HAIL)
        {
        }

        public override bool IsActive(EnvironmentConfigurationParams configuration)
        {
            return configuration.CurrentWeather == EnvironmentParams.TWeather.HAIL;
        }
    }
}
