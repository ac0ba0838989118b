/// <summary>The instructional screens of the special-screen database.</summary>
public enum SpecialScreenID
{
    RolloverPrevention,
    Gif,
    Video
}
