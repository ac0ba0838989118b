/*
 * Receives telemetry over the network and answers lookups from the latest values.
 * InitializeInScene subscribes to the global telemetry slot and registers a handler for telemetry
 * messages. Each message overwrites the stored value for every header it carries, so a header
 * keeps its last value until the scene is finalized. Finalizing unregisters the handler, clears
 * the slot and empties the store.
 */
using System.Collections.Generic;
using TellaDor.Services.Network.Messages;
using Zenject;

namespace TellaDor.Services.Telemetry
{
    public class PITelemetryService : MonoService, ITelemetryService
    {
        [Inject] private INetworkMessageService netMessageService;
        [Inject] private IGlobalTelemetryService globalTelemetryService;

        /// <summary>
        /// Keyed by header text, which is what TelemetryId lookups use.
        /// </summary>
        private readonly Dictionary<string, float> values = new Dictionary<string, float>();
        private NetworkMessageID telemetryHandler;

        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            globalTelemetryService.SubscribeTelemetryService(this);
            telemetryHandler = netMessageService.RegisterClientMessageHandler<TelemetryNetMessage>(NetMessageType.TELEMETRY, OnTelemetry);
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        public void FinalizeInScene()
        {
            netMessageService.UnRegisterClientMessageHandler(telemetryHandler);
            globalTelemetryService.UnsubscribeTelemetryService();
            values.Clear();
            IsServiceReady = false;
        }

        public void OnExerciseEndInScene()
        {
        }

        private void OnTelemetry(BaseNetMessage message)
        {
            var telemetry = (TelemetryNetMessage)message;
            for (int i = 0; i < telemetry.headers.Length; i++)
            {
                // Headers and values are paired by index, as NetTelemetryManager builds them.
                values[telemetry.headers[i]] = telemetry.values[i];
            }
        }

        public float GetValue(TelemetryId id)
        {
            // A missing or NoValue entry returns NoValue.
            TryGetValue(id, out float value);
            return value;
        }

        public bool TryGetValue(TelemetryId id, out float value)
        {
            // A stored NoValue counts as absent, so ContainsId can be true while TryGetValue is
            // false.
            if (values.TryGetValue(id.Header, out value) && value != TelemetryData.NoValue)
            {
                return true;
            }
            value = TelemetryData.NoValue;
            return false;
        }

        public bool ContainsId(TelemetryId id) => values.ContainsKey(id.Header);

        /// <summary>
        /// True once any message has carried at least one header.
        /// </summary>
        public bool ExistsTelemetryInfo() => values.Count > 0;
    }
}
