/*
 * Contract for setting and clearing the scene's current telemetry service.
 */
namespace TellaDor.Services.Telemetry
{
    public interface IGlobalTelemetryService
    {
        void SubscribeTelemetryService(ITelemetryService telemetryService);
        void UnsubscribeTelemetryService();
    }
}
