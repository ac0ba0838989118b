/*
 * The scene orchestrator contract: a readiness flag, a load-complete event and subscriptions for
 * in-scene initialization.
 */
using System;

public interface IOrchestrator
{
    bool OrchestratorReady { get; }

    event Action OnLoadComplete;

    void SubscribeInitializeInScene(IInitializeInScene subscriber);
}
