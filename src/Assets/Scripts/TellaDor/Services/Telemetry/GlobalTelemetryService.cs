using TellaDor.HUD;

namespace TellaDor.Services.Telemetry
{
    /// <summary>The telemetry service of the loaded scene, and the HUD data of the machine whose telemetry the panels show.</summary>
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
