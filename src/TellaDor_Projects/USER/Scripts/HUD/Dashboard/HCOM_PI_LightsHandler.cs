/*
 * Drives a lights panel from telemetry. Each frame, Update polls every light whose image is
 * configured and compares the reading with the last cached value, so only changes reach the panel.
 * Position, dip, high-beam and fog lights go through ApplyOnPanel. The indicators value is split
 * into left and right flags and, together with the hazard flag, handed to a LightsHandler that
 * runs the blinking coroutines. Engine, key and initial-animation state set on this class is
 * copied into that LightsHandler through overridden setters, because its blinker gate reads those
 * values.
 */
using TellaDor.Services.Telemetry;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HCOM_PI_LightsHandler : GenericPanelHandlerPI
    {
        private HDES_TP_Lights _descriptor;
        private LightsHandler _lightsHandler;

        private bool _isLightsFailure;
        private bool _positionLightsValue;
        private bool _dipLightsValue;
        private bool _highBeamLightsValue;
        private bool _frontFogLightsValue;
        private bool _rearFogLightsValue;
        private bool _warningLightsValue;
        /// <summary>
        /// Last indicators reading, truncated to int; it starts at 0, so a first reading of 0
        /// triggers nothing.
        /// </summary>
        private int _indicatorsLightsValue = 0;
        /// <summary>
        /// Decoded from the indicators value by OnBlinkerLights and reused whenever
        /// DisplayIndicators or OnWarningLights re-evaluate the blinkers.
        /// </summary>
        private bool _leftBlinkerValue;
        private bool _rightBlinkerValue;
        private bool _lightsFailureValue;


        /// <summary>
        /// Each override sets the base value and the same value on _lightsHandler, whose
        /// CheckBlinkers gate reads these four inputs. _lightsHandler must exist before any of
        /// these setters runs.
        /// </summary>
        protected override bool IsEngineRunning
        {
            set
            {
                base.IsEngineRunning = value;
                _lightsHandler.IsEngineRunning = value;
            }
        }
        protected override int KeyState
        {
            set
            {
                base.KeyState = value;
                _lightsHandler.KeyState = value;
            }
        }
        protected override bool IsInitialAnimation
        {
            set
            {
                base.IsInitialAnimation = value;
                _lightsHandler.IsInitialAnimation = value;
            }
        }
        protected override bool EngineRunningExists
        {
            set
            {
                base.EngineRunningExists = value;
                _lightsHandler.EngineRunningExists = value;
            }
        }

        /// <summary>
        /// The LightsHandler is created before base.InitializeComponent, so it already exists if
        /// base initialization sets any of the overridden properties.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_TP_Lights) descriptor;

            _lightsHandler = new LightsHandler(_descriptor, coroutineService);
            base.InitializeComponent(screen, descriptor);

            Initialized = true;
        }

        /// <summary>
        /// Registers each configured image under its telemetry id. Both blinkers share
        /// TelemetryId.Indicators, so that id maps to two images. Null images are skipped, matching
        /// the null checks in Update.
        /// </summary>
        protected override void InitDict()
        {
            if (_descriptor.PositionLights != null)
            {
                AddSprite(TelemetryId.PositionLights, _descriptor.PositionLights);
            }
            if (_descriptor.BeamLights != null)
            {
                AddSprite(TelemetryId.DipLights, _descriptor.BeamLights);
            }
            if (_descriptor.FullBeamLights != null)
            {
                AddSprite(TelemetryId.HighBeam, _descriptor.FullBeamLights);
            }
            if (_descriptor.LeftBlinker != null)
            {
                AddSprite(TelemetryId.Indicators, _descriptor.LeftBlinker);
            }
            if (_descriptor.RightBlinker != null)
            {
                AddSprite(TelemetryId.Indicators, _descriptor.RightBlinker);
            }
            if (_descriptor.FrontFogLights != null)
            {
                AddSprite(TelemetryId.FrontFogLights, _descriptor.FrontFogLights);
            }
            if (_descriptor.RearFogLights != null)
            {
                AddSprite(TelemetryId.RearFogLights, _descriptor.RearFogLights);
            }
            if (_descriptor.Warning != null)
            {
                AddSprite(TelemetryId.WarningLights, _descriptor.Warning);
            }
        }

        protected override void Update()
        {
            base.Update();
            // Each on/off light counts as on only when the reading equals 1f exactly; 0.5 or 2
            // both count as off.
            float parsedValue;

            if (_descriptor.PositionLights != null)
            {
                if (_telemetryService.TryGetValue(TelemetryId.PositionLights, out parsedValue))
                {
                    bool isOn = parsedValue == 1f;
                    if (_positionLightsValue != isOn)
                    {
                        _positionLightsValue = isOn;
                        ApplyOnPanel(TelemetryId.PositionLights);
                    }
                }
            }

            if (_descriptor.BeamLights != null)
            {
                if (_telemetryService.TryGetValue(TelemetryId.DipLights, out parsedValue))
                {
                    bool isOn = parsedValue == 1f;
                    if (_dipLightsValue != isOn)
                    {
                        _dipLightsValue = isOn;
                        ApplyOnPanel(TelemetryId.DipLights);
                    }
                }
            }

            if (_descriptor.FullBeamLights != null)
            {
                if (_telemetryService.TryGetValue(TelemetryId.HighBeam, out parsedValue))
                {
                    bool isOn = parsedValue == 1f;
                    if (_highBeamLightsValue != isOn)
                    {
                        _highBeamLightsValue = isOn;
                        ApplyOnPanel(TelemetryId.HighBeam);
                    }
                }
            }

            // Indicators are tracked only when both blinker images exist. The change test uses the
            // truncated int, while the raw float is passed on for decoding.
            if (_descriptor.LeftBlinker != null && _descriptor.RightBlinker != null)
            {
                if (_telemetryService.TryGetValue(TelemetryId.Indicators, out parsedValue))
                {
                    int state = (int)parsedValue;
                    if (_indicatorsLightsValue != state)
                    {
                        _indicatorsLightsValue = state;
                        OnBlinkerLights(TelemetryId.Indicators, parsedValue);
                    }
                }
            }

            if (_descriptor.FrontFogLights != null)
            {
                if (_telemetryService.TryGetValue(TelemetryId.FrontFogLights, out parsedValue))
                {
                    bool isOn = parsedValue == 1f;
                    if (_frontFogLightsValue != isOn)
                    {
                        _frontFogLightsValue = isOn;
                        ApplyOnPanel(TelemetryId.FrontFogLights);
                    }
                }
            }

            if (_descriptor.RearFogLights != null)
            {
                if (_telemetryService.TryGetValue(TelemetryId.RearFogLights, out parsedValue))
                {
                    bool isOn = parsedValue == 1f;
                    if (_rearFogLightsValue != isOn)
                    {
                        _rearFogLightsValue = isOn;
                        ApplyOnPanel(TelemetryId.RearFogLights);
                    }
                }
            }

            // Hazard changes go through OnWarningLights, which re-runs the blinker logic as well
            // as updating the panel.
            if (_descriptor.Warning != null)
            {
                if (_telemetryService.TryGetValue(TelemetryId.WarningLights, out parsedValue))
                {
                    bool isOn = parsedValue == 1f;
                    if (_warningLightsValue != isOn)
                    {
                        _warningLightsValue = isOn;
                        // The field is updated first because OnWarningLights reads
                        // _warningLightsValue, not its value argument.
                        OnWarningLights(TelemetryId.WarningLights, parsedValue);
                    }
                }
            }
        }
        /// <summary>
        /// When indicators are hidden, the blinker images are cleared at once. CheckBlinkers then
        /// re-evaluates with the cached flags and may restart blinking if its gate allows it.
        /// </summary>
        protected override void DisplayIndicators(bool state)
        {
            base.DisplayIndicators(state);

            if (!state)
                _lightsHandler.ShutoffBlinkers();

            _lightsHandler.CheckBlinkers(_leftBlinkerValue, _rightBlinkerValue, _warningLightsValue);
        }
        /// <summary>
        /// Maps 1 to left only and 2 to right only; any other value turns both flags off. The
        /// telemetryId argument is not used.
        /// </summary>
        private void OnBlinkerLights(TelemetryId telemetryId, float value)
        {
            switch (value)
            {
                case 1f:
                    _leftBlinkerValue = true;
                    _rightBlinkerValue = false;
                    break;
                case 2f:
                    _leftBlinkerValue = false;
                    _rightBlinkerValue = true;
                    break;
                default:
                    _leftBlinkerValue = false;
                    _rightBlinkerValue = false;
                    break;
            }

            _lightsHandler.CheckBlinkers(_leftBlinkerValue, _rightBlinkerValue, _warningLightsValue);
        }
        private void OnWarningLights(TelemetryId telemetryId, float value)
        {
            _lightsHandler.CheckBlinkers(_leftBlinkerValue, _rightBlinkerValue, _warningLightsValue);

            ApplyOnPanel(telemetryId);
        }

        /// <summary>
        /// Stops every coroutine the LightsHandler started under itself and drops its coroutine
        /// references.
        /// </summary>
        private void OnDestroy()
        {
            _lightsHandler.OnDestroy();
        }
    }
}
