/*
 * The plugin contract: Initialize with a HUD progress message, Dispose, and events reporting that
 * a plugin initialized, was disposed, or failed with an error code and a message.
 */
namespace TellaDor.Services.Orchestrator.Plugins
{
    public delegate void OrchestratorPluginEvent(IOrchestratorPlugin plugin);

    public delegate void OrchestratorPluginErrorEvent(IOrchestratorPlugin plugin, int errorCode, string message);

    public interface IOrchestratorPlugin
    {
        event OrchestratorPluginEvent OnPluginInitialized;
        event OrchestratorPluginEvent OnPluginDisposed;
        event OrchestratorPluginErrorEvent OnPluginError;

        void Initialize(HUD.IHUDMessage progressMessage);
        void Dispose();
    }
}
