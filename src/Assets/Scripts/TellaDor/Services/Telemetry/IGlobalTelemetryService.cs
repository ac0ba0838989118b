namespace TellaDor.Services.Telemetry
{
    /// <summary>Holds, for the whole run, the telemetry service of the scene that is loaded.</summary>
    public interface IGlobalTelemetryService
    {
        void SubscribeTelemetryService(ITelemetryService telemetryService);
        void UnsubscribeTelemetryService();
    }
}
