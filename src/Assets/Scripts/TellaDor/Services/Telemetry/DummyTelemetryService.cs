/*
 * A telemetry service that becomes ready at once and never has data. Every lookup returns the
 * no-value marker or false, and ContainsId and ExistsTelemetryInfo are always false. It meets the
 * scene-service lifecycle without subscribing to anything.
 */
namespace TellaDor.Services.Telemetry
{
    public class DummyTelemetryService : ITelemetryService
    {
        /// <summary>
        /// ToString on a type gives its full name, namespace included.
        /// </summary>
        public string ServiceName => GetType().ToString();
        public bool IsServiceReady { get; private set; }
        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        public void FinalizeInScene()
        {
            IsServiceReady = false;
        }

        public void OnExerciseEndInScene()
        {
        }

        public float GetValue(TelemetryId id) => TelemetryData.NoValue;

        public bool TryGetValue(TelemetryId id, out float value)
        {
            value = TelemetryData.NoValue;
            return false;
        }

        public bool ContainsId(TelemetryId id) => false;

        public bool ExistsTelemetryInfo() => false;
    }
}
