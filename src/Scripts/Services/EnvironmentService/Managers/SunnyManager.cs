namespace TellaDor.Services.EnvironmentService
{
    /// <summary>Sunny under a sunny or clear sky.</summary>
    public class SunnyManager : ModifiersManager
    {
        public SunnyManager() : base(EnvironmentParams.TModifiers.SUNNY)
        {
        }

        public override bool IsActive(EnvironmentConfigurationParams configuration)
        {
            return configuration.CurrentWeather == EnvironmentParams.TWeather.SUNNY || configuration.CurrentWeather == EnvironmentParams.TWeather.CLEAR;
        }
    }
}
