namespace TellaDor.Services
{
    /// <summary>The ground's material by the weather: the weathers whose ground the menus treat apart (an icy one holds no snow).</summary>
    public class WeatherGroundMaterialData
    {
        public enum Weather
        {
            Icy
        }
    }
}
