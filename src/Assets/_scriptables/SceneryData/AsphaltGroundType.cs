/*
 * Ground types for scenery: none, asphalt or dirt.
 */
namespace TellaDor.Services.SceneryService
{
    public enum AsphaltGroundType
    {
        NONE,
        ASPHALT,
        DIRT
    }
}
