namespace TellaDor.Services.SceneryService
{
    /// <summary>The scenery's ground: asphalt all over, or ground that raises dust.</summary>
    public enum AsphaltGroundType
    {
        NONE,
        ASPHALT,
        DIRT
    }
}
