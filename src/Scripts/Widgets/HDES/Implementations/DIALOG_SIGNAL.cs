namespace TellaDor.HUD
{
    /// <summary>The answers of a dialog's buttons, that the GUI service hands to the popup's callback.</summary>
    public enum DIALOG_SIGNAL
    {
        ACCEPT,
        CANCEL,
    }
}
