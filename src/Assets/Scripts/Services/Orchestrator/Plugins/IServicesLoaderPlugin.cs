namespace TellaDor.Services.Orchestrator.Plugins
{
    /// <summary>Initializes the scene services in the bound initialization order.</summary>
    public interface IServicesLoaderPlugin : IOrchestratorPlugin
    {
        /// <summary>Ends the scene services, in the reverse of their initialization order.</summary>
        void FinalizeInScene();
    }
}
