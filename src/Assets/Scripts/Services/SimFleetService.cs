namespace TellaDor.Services
{
    /// <summary>The fleet of this simulator, which runs alone in its process.</summary>
    public class SimFleetService : ISimFleetService
    {
    }
}
