namespace TellaDor.Services.Orchestrator.Plugins
{
    /// <summary>Initializes the scene services in the bound initialization order.</summary>
    public interface IServicesLoaderPlugin : IOrchestratorPlugin
    {
    }
}
