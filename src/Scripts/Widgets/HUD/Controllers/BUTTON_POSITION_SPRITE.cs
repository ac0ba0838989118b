namespace TellaDor.HUD
{
    /// <summary>The place of a selection button in its list, which its sprite shows (the list's ends are rounded).</summary>
    public enum BUTTON_POSITION_SPRITE
    {
        FIRST,
        LAST,
        ALONE
    }
}
