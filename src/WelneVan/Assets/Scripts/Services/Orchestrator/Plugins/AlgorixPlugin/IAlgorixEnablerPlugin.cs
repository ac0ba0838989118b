/*
 * Declares a marker interface that adds nothing to IOrchestratorPlugin.
 */
namespace TellaDor.Services.Orchestrator.Plugins.AlgorixPlugin
{
    public interface IAlgorixEnablerPlugin : IOrchestratorPlugin
    {
    }
}
