/*
 * Sends every telemetry value to the server once a second while the network is connected.
 * InitSendMode registers the telemetry message for server broadcast, then starts a coroutine that
 * builds a message of headers and values on each tick. Close stops that coroutine.
 */
using System.Collections.Generic;
using System.Linq;
using TellaDor.Services.Network.Messages;

namespace TellaDor.Services.Telemetry
{
    public class NetTelemetryManager
    {
        public const float SendInterval = 1f;

        private ICoroutineService coroutineService;

        /// <summary>
        /// The telemetry sequence is copied once, so items added to the source later are not sent.
        /// </summary>
        public void InitSendMode(INetworkService netService, INetworkMessageService netMessageService, ICoroutineService coroutineService, IEnumerable<TelemetryData> telemetryData)
        {
            this.coroutineService = coroutineService;
            // The server sends the telemetry on to the instructor's station
            netMessageService.RegisterServerBroadcastOthers<TelemetryNetMessage>(NetMessageType.TELEMETRY);
            coroutineService.StartCoroutine(this, Send(netService, netMessageService, telemetryData.ToList()));
        }

        public void Close()
        {
            // Does nothing if InitSendMode never ran, since coroutineService is then null.
            coroutineService?.StopAllCoroutines(this);
        }

        private IEnumerator<float> Send(INetworkService netService, INetworkMessageService netMessageService, List<TelemetryData> telemetryData)
        {
            while (true)
            {
                if (netService.IsConnected())
                {
                    // Headers and values come from the same list in order, so index i pairs a
                    // header with its value. ToValueFloat runs once per send, which is the
                    // interval DeltaTelemetryData measures across.
                    var message = new TelemetryNetMessage
                    {
                        headers = telemetryData.Select(data => data.ToHeaderString()).ToArray(),
                        values = telemetryData.Select(data => data.ToValueFloat()).ToArray()
                    };
                    netMessageService.ClientSendMessageToServer(NetMessageType.TELEMETRY, message);
                }
                // The wait follows every pass, connected or not, so the loop never spins.
                yield return CoroutineUtils.WaitForSeconds(SendInterval);
            }
        }
    }
}
