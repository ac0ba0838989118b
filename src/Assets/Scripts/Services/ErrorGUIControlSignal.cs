namespace TellaDor.Services
{
    // Fired on the SignalBus when the GUI reports an error to the instructor station.
    public class ErrorGUIControlSignal
    {
    }
}
