using System;

/// <summary>
/// The scene orchestrator: it runs the start of the exercise (the plugins of the simulator mode) and tells when the
/// exercise is loaded.
/// </summary>
public interface IOrchestrator
{
    bool OrchestratorReady { get; }

    event Action OnLoadComplete;

    /// <summary>The subscriber is initialized in the scene once the exercise is loaded (at once if it already is).</summary>
    void SubscribeInitializeInScene(IInitializeInScene subscriber);
}
