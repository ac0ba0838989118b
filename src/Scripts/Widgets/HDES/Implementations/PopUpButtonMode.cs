namespace TellaDor.HUD
{
    /// <summary>The buttons that a popup offers.</summary>
    public enum PopUpButtonMode
    {
        OK_AND_CANCEL,
    }
}
