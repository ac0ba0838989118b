/*
 * Wiper button values are set from RewiredActions ids, so a button casts directly to its action
 * id.
 */
namespace TellaDor.Services.Audio.Managers
{
    public static class Input
    {
        public enum InputButton
        {
            WIPERS_ONCE = RewiredActions.Vehicle_WiperSlow,
            WIPERS_SLOW = RewiredActions.Vehicle_WiperMid,
            WIPERS_RAPID = RewiredActions.Vehicle_WiperFast
        }
    }
}
