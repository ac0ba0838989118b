/*
 * Orchestrator plugin interface that adds nothing to IOrchestratorPlugin.
 */
namespace TellaDor.Services.Orchestrator.Plugins
{
    public interface ITMLoaderPlugin : IOrchestratorPlugin
    {
    }
}
