namespace TellaDor.Services.Orchestrator.Plugins.AlgorixPlugin
{
    /// <summary>Sets up the Algoryx (AGX) simulation of the exercise.</summary>
    public interface IAlgorixEnablerPlugin : IOrchestratorPlugin
    {
    }
}
