/*
 * Mirrors live engine telemetry onto a dashboard display, with all display work going through a
 * BasicDashboardHandler built from the descriptor. Initialization removes the controller unless
 * the configuration flag "Product_Has_ObserverPanel" exists and is true. Otherwise it runs
 * CheckTelemetry, either at once or after the telemetry service reports ready. CheckTelemetry
 * caches remote vehicle data and sets _initialized. From then on, every Update frame pushes gear,
 * retarder, RPM and velocity while MotorStatus is exactly 1. When the engine is off, it asks the
 * handler to shut the display off, doing so only while the handler's _isShutoff flag is false.
 */
using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using UnityEngine;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_PI_BasicDashboard : AbstractHComponent
    {
        [Inject]
        private IConfiguration _configuration;

        [Inject]
        private ITelemetryService _telemetryService;

        [Inject]
        private VehicleDynamics.IVehicleService _vehicleService;

        HDES_IG_BasicDashboard basicDashboardDescriptor = null;
        BasicDashboardHandler basicDashboardHandler = null;

        VehicleDatabase.UserVehicleHelper _userVehicleHelper;
        /// <summary>
        /// Sentinel gear passed to SetAutomaticGear when the telemetry has no IsAutomatic id.
        /// </summary>
        private const int NO_GEAR = -99;

        private bool _initialized = false;

        /// <summary>
        /// A missing key and a false value both remove the controller and return before any
        /// telemetry subscription is made.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            basicDashboardDescriptor = descriptor as HDES_IG_BasicDashboard;
            basicDashboardHandler = new BasicDashboardHandler(basicDashboardDescriptor);
            if(!_configuration.TryGetValue<bool>("Product_Has_ObserverPanel", out bool productHasObserverPanel) || !productHasObserverPanel)
            {
                basicDashboardHandler.RemoveController(false, gameObject);
                return;
            }
            
            if (_telemetryService.IsServiceReady)
            {
                CheckTelemetry();
            }
            else
            {
                _telemetryService.OnServiceReady += OnServiceReady;
            }
        }

        private void OnServiceReady(IService service)
        {
            // Unsubscribing first makes the readiness callback run CheckTelemetry once only.
            _telemetryService.OnServiceReady -= OnServiceReady;
            CheckTelemetry();
        }

        private void CheckTelemetry()
        {
            // May be null; SetGear checks this and falls back to the short SetGear overload.
            _userVehicleHelper = _vehicleService.RemoteStaticInfo;
            
            if (!_telemetryService.ExistsTelemetryInfo())
            {
                basicDashboardHandler.RemoveController(false, gameObject);
            }
            // Until this is set, Update never calls SetTelemetry, so nothing is drawn before the
            // service is ready.
            _initialized = true;
        }

        public override void ShowComponent(object screenData) { }

        void Update()
        {
            if (_initialized)
            {
                SetTelemetry();
            }
        }

        private void SetTelemetry()
        {
            // Exact float comparison: any other value, such as 0 or 0.5, takes the shut-off
            // branch.
            if (_telemetryService.GetValue(TelemetryId.MotorStatus) == 1f) // Engine On
            {
                // The presence of the IsAutomatic id decides the branch, but the gear read is
                // AutomaticGear, truncated to int; otherwise -99 is sent.
                int gearValue = _telemetryService.ContainsId(TelemetryId.IsAutomatic) ? (int)_telemetryService.GetValue(TelemetryId.AutomaticGear) : NO_GEAR;
                basicDashboardHandler.SetAutomaticGear(basicDashboardDescriptor.gears, gearValue);
                SetGear();
                SetRetarder();
                basicDashboardHandler.SetRPM(_telemetryService.GetValue(TelemetryId.RPM));
                basicDashboardHandler.SetVelocity(_telemetryService.GetValue(TelemetryId.Velocity));
                // Re-arms the shut-off branch so the next engine-off frame calls ShutOffDisplay.
                basicDashboardHandler._isShutoff = false;
            }
            else
            {
                if (!basicDashboardHandler._isShutoff)
                {
                    basicDashboardHandler.ShutOffDisplay();
                }
            }
        }

        private void SetRetarder()
        {
            // The retarder value is shown as the float's default ToString text; an absent id sends
            // false with empty text.
            if (_telemetryService.ContainsId(TelemetryId.Retarder))
                basicDashboardHandler.SetRetarder(true, _telemetryService.GetValue(TelemetryId.Retarder).ToString());
            else
                basicDashboardHandler.SetRetarder(false, string.Empty);
        }

        private void SetGear()
        {
            // With no GearShift value this frame, the gear display is left as it was.
            if(_telemetryService.TryGetValue(TelemetryId.GearShift, out float gear))
            {
                if (ObjectUtil.IsNotNull(_userVehicleHelper))
                {
                    // The cached vehicle's HUD multiplier, logear and loPreviousGear settings are
                    // passed along with the truncated gear.
                    basicDashboardHandler.SetGear(basicDashboardDescriptor.littleGear, (int)gear, true, _userVehicleHelper.HudData.multiplier, _userVehicleHelper.HudData.logear, _userVehicleHelper.HudData.loPreviousGear);
                }
                else
                {
                    basicDashboardHandler.SetGear(basicDashboardDescriptor.littleGear, (int)gear);
                }
            }
        }
    }
}
