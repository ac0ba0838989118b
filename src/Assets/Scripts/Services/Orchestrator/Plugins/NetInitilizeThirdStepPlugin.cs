/*
 * Orchestrator step that finds every NetAuthorityBehaviour in the loaded scenes and calls Start on
 * each one directly. It then reports initialized within the same call. FindObjectsOfType does not
 * return objects on inactive game objects.
 */
using UnityEngine;

namespace TellaDor.Services.Orchestrator.Plugins
{
    public class NetInitializeThirdStepPlugin : BaseOrchestratorPlugin, INetInitializeThirdStepPlugin
    {
        public override void Initialize(HUD.IHUDMessage progressMessage)
        {
            base.Initialize(progressMessage);

            var netBehaviours = Object.FindObjectsOfType<NetAuthorityBehaviour>();

            foreach (var netObject in netBehaviours)
            {
                netObject.Start();
            }
            Initialized();
        }

        public override void Dispose()
        {
            Disposed();
        }
    }
}
