namespace TellaDor.Services.Orchestrator.Plugins
{
    /// <summary>Waits for the connection to the server and tells it that the player is ready.</summary>
    public interface INetInitializeFirstStepPlugin : IOrchestratorPlugin
    {
    }
}
