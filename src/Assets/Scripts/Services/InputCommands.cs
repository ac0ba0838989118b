/*
 * Gives the menu's ten number keys and the erase key named integer ids, each equal to a
 * RewiredActions constant, so they fit wherever a Rewired action id is taken, such as
 * InputService's methods.
 */
namespace TellaDor.Services
{
    public static class InputCommands
    {
        public const int BTN_ALPHA_KEY0 = RewiredActions.Menu_Num0;
        public const int BTN_ALPHA_KEY1 = RewiredActions.Menu_Num1;
        public const int BTN_ALPHA_KEY2 = RewiredActions.Menu_Num2;
        public const int BTN_ALPHA_KEY3 = RewiredActions.Menu_Num3;
        public const int BTN_ALPHA_KEY4 = RewiredActions.Menu_Num4;
        public const int BTN_ALPHA_KEY5 = RewiredActions.Menu_Num5;
        public const int BTN_ALPHA_KEY6 = RewiredActions.Menu_Num6;
        public const int BTN_ALPHA_KEY7 = RewiredActions.Menu_Num7;
        public const int BTN_ALPHA_KEY8 = RewiredActions.Menu_Num8;
        public const int BTN_ALPHA_KEY9 = RewiredActions.Menu_Num9;
        /// <summary>
        /// The F8 clear command maps to the erase-number menu action, not to a digit.
        /// </summary>
        public const int BTN_F8_Clear = RewiredActions.Menu_EraseNum;
    }
}
