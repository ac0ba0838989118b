namespace TellaDor
{
    /// <summary>The SCENARIO values of the sceneries that only some kinds of machine drive in.</summary>
    public static class ScenesNames
    {
        public const string OffRoadLand = "OffRoadLand";
        public const string UnderMine = "UnderMine";
    }
}
