/*
 * Shows vehicle speed as a rounded number while the engine status is exactly 1, and blanks the
 * text when the engine is off. The component waits for the telemetry service to be ready, then
 * destroys its GameObject if there is no telemetry info. The _isShutoff flag makes the blanking
 * happen once for each engine-off period.
 */
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using UnityEngine;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_PI_SpeedNumbers : AbstractHComponent
    {
        [Inject]
        private ITelemetryService _telemetryService;

        HDES_GP_SpeedNumbers speedNumbersDescr = null;

        bool _initialized = false;
        /// <summary>
        /// Written only as false when telemetry is missing and not read by this class.
        /// </summary>
        bool _enabled;
        private bool _isShutoff;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            speedNumbersDescr = descriptor as HDES_GP_SpeedNumbers;
            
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
            _telemetryService.OnServiceReady -= OnServiceReady;
            CheckTelemetry();
        }

        private void CheckTelemetry()
        {
            if (!_telemetryService.ExistsTelemetryInfo())
            {
                _enabled = false;
                Destroy(gameObject);
            }
            _initialized = true;
        }

        public override void ShowComponent(object screenData) {}

        void Update()
        {
            if (_initialized)
            {
                SetTelemetry();
            }
        }

        private void SetTelemetry()
        {
            if(_telemetryService.GetValue(TelemetryId.MotorStatus) == 1f) // Engine On
            {
                // Mathf.RoundToInt rounds halves to even: 42.5 shows "42" and 43.5 shows "44".
                speedNumbersDescr.speedNumbers.text = Mathf.RoundToInt(_telemetryService.GetValue(TelemetryId.Velocity)).ToString();
                _isShutoff = false;
            }
            else
            {
                if (!_isShutoff)
                {
                    speedNumbersDescr.speedNumbers.text = string.Empty;
                    _isShutoff = true;
                }
            }
        }
    }
}
