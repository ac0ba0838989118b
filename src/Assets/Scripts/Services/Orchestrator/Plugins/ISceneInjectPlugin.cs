namespace TellaDor.Services.Orchestrator.Plugins
{
    /// <summary>Injects the game objects of the loaded scenes.</summary>
    public interface ISceneInjectPlugin : IOrchestratorPlugin
    {
    }
}
