namespace TellaDor.Services.SceneryService
{
    /// <summary>The sceneries that the exercise's SCENARIO names (upper case); DEFAULT holds the settings that all share.</summary>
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
