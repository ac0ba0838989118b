namespace TellaDor.Services.Orchestrator.Plugins
{
    /// <summary>Spawns the scene objects in the network and sets the client ready.</summary>
    public interface INetInitializeSecondStepPlugin : IOrchestratorPlugin
    {
    }
}
