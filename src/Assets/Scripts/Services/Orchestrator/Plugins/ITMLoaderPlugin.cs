namespace TellaDor.Services.Orchestrator.Plugins
{
    /// <summary>Prepares the loaded scene for the training manager.</summary>
    public interface ITMLoaderPlugin : IOrchestratorPlugin
    {
    }
}
