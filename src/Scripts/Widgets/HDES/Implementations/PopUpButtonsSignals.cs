/*
 * nameof makes these compile-time constants "ACCEPT" and "CANCEL", matching DIALOG_SIGNAL.
 */
namespace TellaDor.HUD
{
    public static class PopUpButtonsSignals
    {
        public const string ACCEPT = nameof(DIALOG_SIGNAL.ACCEPT);
        public const string CANCEL = nameof(DIALOG_SIGNAL.CANCEL);
    }
}
