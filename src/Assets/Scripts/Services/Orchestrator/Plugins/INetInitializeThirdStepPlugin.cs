namespace TellaDor.Services.Orchestrator.Plugins
{
    /// <summary>Starts the network authority of the scene's networked objects.</summary>
    public interface INetInitializeThirdStepPlugin : IOrchestratorPlugin
    {
    }
}
