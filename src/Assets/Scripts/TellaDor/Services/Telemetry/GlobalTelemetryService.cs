/*
 * Holds the single telemetry service currently subscribed, replacing any earlier one, and vehicle
 * data for the HUD. PITelemetryService subscribes itself on scene start and clears the slot on
 * finalize.
 */
using TellaDor.HUD;

namespace TellaDor.Services.Telemetry
{
    public class GlobalTelemetryService : IGlobalTelemetryService
    {
        private ITelemetryService telemetryService;

        public HUDVehicleData VehicleInfo { get; set; }

        public void SubscribeTelemetryService(ITelemetryService telemetryService)
        {
            this.telemetryService = telemetryService;
        }

        public void UnsubscribeTelemetryService()
        {
            telemetryService = null;
        }
    }
}
