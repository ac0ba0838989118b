/*
 * Enumerates the kinds of scenery; DEFAULT is the zero value.
 */
namespace TellaDor.Services.SceneryService
{
    public static class SceneryParams
    {
        public enum TScenery
        {
            DEFAULT,
            QUARRY,
            MINE,
            CITY,
            ROAD,
            OFFROADLAND
        }
    }
}
