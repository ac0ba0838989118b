namespace TellaDor.Services.Orchestrator.Plugins
{
    public delegate void OrchestratorPluginEvent(IOrchestratorPlugin plugin);

    public delegate void OrchestratorPluginErrorEvent(IOrchestratorPlugin plugin, int errorCode, string message);

    /// <summary>
    /// One step of the scene orchestrator's start: it is initialized in turn and reports when it is done
    /// (OnPluginInitialized) or that it failed (OnPluginError); Dispose undoes it and reports OnPluginDisposed.
    /// </summary>
    public interface IOrchestratorPlugin
    {
        event OrchestratorPluginEvent OnPluginInitialized;
        event OrchestratorPluginEvent OnPluginDisposed;
        event OrchestratorPluginErrorEvent OnPluginError;

        void Initialize(HUD.IHUDMessage progressMessage);
        void Dispose();
    }
}
