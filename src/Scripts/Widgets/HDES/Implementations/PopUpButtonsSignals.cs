namespace TellaDor.HUD
{
    /// <summary>The signals of a popup's buttons as its callback receives them (the names of DIALOG_SIGNAL).</summary>
    public static class PopUpButtonsSignals
    {
        public const string ACCEPT = nameof(DIALOG_SIGNAL.ACCEPT);
        public const string CANCEL = nameof(DIALOG_SIGNAL.CANCEL);
    }
}
