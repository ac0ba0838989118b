/// <summary>
/// Enumerates three special screen kinds, valued 0 to 2 in order.
/// </summary>
public enum SpecialScreenID
{
    RolloverPrevention,
    Gif,
    Video
}
