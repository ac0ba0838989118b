namespace TellaDor.Services
{
    // Fired on the SignalBus when the simulator's network session is closing.
    public class SimClosingNetSessionSignal
    {
    }
}
