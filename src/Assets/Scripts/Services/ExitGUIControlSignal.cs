namespace TellaDor.Services
{
    // Fired on the SignalBus when the GUI's exit button is pressed.
    public class ExitGUIControlSignal
    {
    }
}
