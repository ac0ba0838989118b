/*
 * Two dialog outcomes; PopUpButtonsSignals turns their member names into string constants.
 */
namespace TellaDor.HUD
{
    public enum DIALOG_SIGNAL
    {
        ACCEPT,
        CANCEL,
    }
}
