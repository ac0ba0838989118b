/*
 * Popup button layouts; only OK_AND_CANCEL is defined here.
 */
namespace TellaDor.HUD
{
    public enum PopUpButtonMode
    {
        OK_AND_CANCEL,
    }
}
