namespace TellaDor.Services
{
    /// <summary>The data bus of the replay and training-manager modes: no machine writes it, the replay's players do.</summary>
    public class ReplayDataBusService : DataBus
    {
    }
}
