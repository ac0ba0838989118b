namespace TellaDor.Services
{
    /// <summary>A service that lives for the whole run: the global orchestrator initializes it once.</summary>
    public interface IGlobalService : IService
    {
        void GlobalInitialization();
    }
}
