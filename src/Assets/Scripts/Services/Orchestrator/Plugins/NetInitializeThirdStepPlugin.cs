/*
 * Orchestrator step that spawns the scene's network objects and then marks the client ready. It
 * does both synchronously, so it reports initialized before Initialize returns.
 */
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Orchestrator.Plugins
{
    public class NetInitializeSecondStepPlugin : BaseOrchestratorPlugin, INetInitializeSecondStepPlugin
    {
        [Inject]
        INetworkService netService;

        public override void Initialize(HUD.IHUDMessage progressMessage)
        {
            base.Initialize(progressMessage);

            netService.SpawnSceneObjects();
            netService.SetClientReady();

            Initialized();
        }

        public override void Dispose()
        {
            Disposed();
        }
    }
}
