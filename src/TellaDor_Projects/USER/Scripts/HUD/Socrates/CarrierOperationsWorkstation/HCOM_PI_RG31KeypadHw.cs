/*
 * Mirrors vehicle telemetry onto a keypad panel. Each Update polls the dashboard switch, ignition
 * key, position lights, front fog lights and handbrake. When a reading changes, it sets the
 * matching UI Toggle or shows or hides the handbrake image. Cached booleans keep unchanged
 * readings from touching the UI every frame.
 */
using UnityEngine.UI;
using TellaDor.Services.Telemetry;

namespace TellaDor.HUD
{
    public class HCOM_PI_RG31KeypadHw : GenericPanelHandlerPI
    {
        private HDES_PI_RG31KeypadHw _descriptor;

        private bool _lightsValue;
        private bool _keyActiveValue;
        private bool _keyEnabledValue;
        private bool _fogLightsValue;
        private bool _handBrakeValue;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_PI_RG31KeypadHw) descriptor;
            base.InitializeComponent(screen, descriptor);
            Initialized = true;
        }

        protected override void Update()
        {
            base.Update();
            CheckValues();
        }

        /// <summary>
        /// Engine and ignition events only record their state on the base properties.
        /// </summary>
        protected override void OnEngineRunning(bool isEngineRunning)
        {
            IsEngineRunning = isEngineRunning;
        }

        protected override void OnIgnitionKey(int keyState)
        {
            KeyState = keyState;
        }

        /// <summary>
        /// Converts the value to a bool with ParseDataToT and applies it to every image registered
        /// under id; sprites must already hold an entry for id.
        /// </summary>
        protected override void ApplyOnPanel(TelemetryId id, float value)
        {
            bool isEnabled = (bool)ParseDataToT(value, typeof(bool));
            foreach (var sprite in sprites[id])
                SetActive(sprite, isEnabled);
        }

        /// <summary>
        /// A reading counts as on only when it equals exactly 1. The cached values start false, so
        /// an initial 0 changes nothing.
        /// </summary>
        private void CheckValues()
        {
            float parsedData;

            if (_descriptor.DashboardEnabledToggle != null)
            {
                if (_telemetryService.TryGetValue(TelemetryId.DashboardSwitch, out parsedData))
                {
                    bool isOn = parsedData == 1f;
                    if (_keyActiveValue != isOn)
                    {
                        _keyActiveValue = isOn;
                        SetTelemetryParam(_descriptor.DashboardEnabledToggle, _keyActiveValue);
                    }
                }
            }

            if (_descriptor.IgnitionToggle != null)
            {
                if (_telemetryService.TryGetValue(TelemetryId.KeyEnabled, out parsedData))
                {
                    bool isOn = parsedData == 1f;
                    if (_keyEnabledValue != isOn)
                    {
                        _keyEnabledValue = isOn;
                        SetTelemetryParam(_descriptor.IgnitionToggle, _keyEnabledValue);
                    }
                }
            }

            if (_descriptor.LightsToggle != null)
            {
                if (_telemetryService.TryGetValue(TelemetryId.PositionLights, out parsedData))
                {
                    bool isOn = parsedData == 1f;
                    if (_lightsValue != isOn)
                    {
                        _lightsValue = isOn;
                        SetTelemetryParam(_descriptor.LightsToggle, _lightsValue);
                    }
                }
            }

            if (_descriptor.FogLightsToggle != null)
            {
                if (_telemetryService.TryGetValue(TelemetryId.FrontFogLights, out parsedData))
                {
                    bool isOn = parsedData == 1f;
                    if (_fogLightsValue != isOn)
                    {
                        _fogLightsValue = isOn;
                        SetTelemetryParam(_descriptor.FogLightsToggle, _fogLightsValue);
                    }
                }
            }

            if (_descriptor.HandBrakeImage != null)
            {
                if (_telemetryService.TryGetValue(TelemetryId.HandBrake, out parsedData))
                {
                    bool isOn = parsedData == 1f;
                    if (_handBrakeValue != isOn)
                    {
                        _handBrakeValue = isOn;
                        SetActive(_descriptor.HandBrakeImage, _handBrakeValue);
                    }
                }
            }
        }

        /// <summary>
        /// Setting isOn through the property raises the Toggle's onValueChanged listeners whenever
        /// the value changes.
        /// </summary>
        private void SetTelemetryParam(Toggle toggle, bool data)
        {
            toggle.isOn = data;
        }

    }
}
