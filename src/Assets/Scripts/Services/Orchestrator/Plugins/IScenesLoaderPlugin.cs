namespace TellaDor.Services.Orchestrator.Plugins
{
    /// <summary>Loads the scenes of the exercise's scenery.</summary>
    public interface IScenesLoaderPlugin : IOrchestratorPlugin
    {
    }
}
