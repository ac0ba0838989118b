/*
 * Names the two scenes; each constant equals its own name.
 */
namespace TellaDor
{
    public static class ScenesNames
    {
        public const string OffRoadLand = "OffRoadLand";
        public const string UnderMine = "UnderMine";
    }
}
