namespace TellaDor.Services.EnvironmentService
{
    /// <summary>Rain under rain or a thunderstorm.</summary>
    public class RainyManager : ModifiersManager
    {
        public RainyManager() : base(EnvironmentParams.TModifiers.RAINY)
        {
        }

        public override bool IsActive(EnvironmentConfigurationParams configuration)
        {
            return configuration.CurrentWeather == EnvironmentParams.TWeather.RAINY || configuration.CurrentWeather == EnvironmentParams.TWeather.THUNDERSTORM;
        }
    }
}
