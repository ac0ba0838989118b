/*
 * Orchestrator step that polls every frame until the network service reports a connection. It then
 * sends PlayerReady to the server and waits one second. Finally it stops its own coroutines and
 * reports itself initialized.
 */
using UnityEngine;
using System.Collections.Generic;
using Zenject;

namespace TellaDor.Services.Orchestrator.Plugins
{
    public class NetInitializeFirstStepPlugin : BaseOrchestratorPlugin, INetInitializeFirstStepPlugin
    {
        [Inject] private INetworkService netService;
        [Inject] private INetworkMessageService netMessageService;

        public override void Initialize(HUD.IHUDMessage progressMessage)
        {
            base.Initialize(progressMessage);
            // The coroutine is registered against this plugin, so Finish can stop it by owner.
            coroutineService.StartCoroutine(this, WaitUntilConnected());
        }

        IEnumerator<float> WaitUntilConnected()
        {
            while (!netService.IsConnected())
                yield return CoroutineUtils.WaitForTheNextFrame();

            // This is sent only after the connection exists; sending earlier would have no server
            // to reach.
            netMessageService.ClientSendMessageToServer((NetMessageType)TellaDorNetMessageType.PlayerReady);

            yield return CoroutineUtils.WaitForSeconds(1f);
            Finish();
        }

        private void Finish()
        {
            // Stopped before Initialized so nothing from this plugin keeps running once the
            // orchestrator moves to the next step.
            coroutineService.StopAllCoroutines(this);
            Initialized();
        }

        public override void Dispose()
        {
            Disposed();
        }
    }
}
