namespace TellaDor.Services
{
    // The keyboard layouts that SetKeyboardModeAction enables; a layout's name is its ToString().
    public enum KeyboarMode
    {
        Default
    }
}
