/*
 * Class that only nests a Weather enum, whose single value is Icy.
 */
namespace TellaDor.Services
{
    public class WeatherGroundMaterialData
    {
        public enum Weather
        {
            Icy
        }
    }
}
