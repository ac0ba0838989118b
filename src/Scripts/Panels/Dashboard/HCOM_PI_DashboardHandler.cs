/*
 * Telemetry-polling version of the dashboard base. Each frame it compares position, dip and
 * high-beam telemetry with cached flags. On a change it recomputes whether any light is on and
 * calls the DashboardHandler's CheckState. Engine and ignition changes reported by the base
 * polling through OnEngineRunning and OnIgnitionKey go to CheckState as well. Subclasses supply
 * OnVehicleServiceReady, which InitializeComponent registers with the vehicle service's ready
 * subscription.
 */
using Zenject;

namespace TellaDor.HUD
{

    public abstract class HCOM_PI_DashboardHandler : GenericPanelHandlerPI
    {
        [Inject] protected VehicleDynamics.IVehicleService _vehicleService;
        protected DashboardHandler _dashboardHandler;
        protected VehicleDatabase.UserVehicleHelper userVehicleHelper;
        private bool _isAnyLight;
        private bool _isPositionLights;
        private bool _isDipLights;
        private bool _isBeamLights;
        
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            _vehicleService.SubscribeVehicleReady(OnVehicleServiceReady);
        }

        protected abstract void OnVehicleServiceReady();

        protected override void Update()
        {
            base.Update();
            // A light counts as on only when its value is exactly 1. The return after each change
            // means at most one of the three lights is handled per frame; the others are caught on
            // later frames. Fog lights are read by IsAnyLightOn but cannot trigger a recompute by
            // themselves. These checks run even before Initialized, so _dashboardHandler must
            // already be set.
            if (_telemetryService.TryGetValue(TellaDor.Services.Telemetry.TelemetryId.PositionLights, out float position))
            {
                bool isPositionLights = position == 1;
                if (_isPositionLights != isPositionLights)
                {
                    _isPositionLights =  isPositionLights;
                    OnValueLights();
                    return;
                }
            }

            if (_telemetryService.TryGetValue(TellaDor.Services.Telemetry.TelemetryId.DipLights, out float dip))
            {
                bool isDipLights = dip == 1;
                if (_isDipLights != isDipLights)
                {
                    _isDipLights =  isDipLights;
                    OnValueLights();
                    return;
                }
            }

            if (_telemetryService.TryGetValue(TellaDor.Services.Telemetry.TelemetryId.HighBeam, out float high))
            {
                bool isBeamLights = high == 1;
                if (_isBeamLights != isBeamLights)
                {
                    _isBeamLights = isBeamLights;
                    OnValueLights();
                    return;
                }
            }
        }

        /// <summary>
        /// Replaces the base indicator handling on the EngineRunning/IgnitionKey path. When
        /// telemetry lacks EngineRunning, the base polling calls the motor-status handlers instead,
        /// and those are not overridden here.
        /// </summary>
        protected override void OnEngineRunning(bool isEngineRunning)
        {
            IsEngineRunning = isEngineRunning;
            _dashboardHandler.CheckState(IsEngineRunning, KeyState, _isAnyLight);
        }

        protected override void OnIgnitionKey(int keyState)
        {
            KeyState = keyState;
            _dashboardHandler.CheckState(IsEngineRunning, KeyState, _isAnyLight);
        }

        protected virtual void OnDestroy()
        {
            _dashboardHandler.OnDestroy();
            Close();
        }

        private void OnValueLights()
        {
            _isAnyLight = IsAnyLightOn();
            _dashboardHandler.CheckState(IsEngineRunning, KeyState, _isAnyLight);
        }
    }
}
