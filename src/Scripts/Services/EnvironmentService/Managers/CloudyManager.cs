namespace TellaDor.Services.EnvironmentService
{
    /// <summary>Cloudy under a cloudy sky.</summary>
    public class CloudyManager : ModifiersManager
    {
        public CloudyManager() : base(EnvironmentParams.TModifiers.CLOUDY)
        {
        }

        public override bool IsActive(EnvironmentConfigurationParams configuration)
        {
            return configuration.CurrentWeather == EnvironmentParams.TWeather.CLOUDY;
        }
    }
}
