/*
 * Shows the excavator's dashboard indicators from telemetry: speed mode, warning lights,
 * engine-on, rotary light, the RPM slider and the RPM text. InitDict registers each descriptor
 * image that is present under its telemetry id, and ApplyOnPanel turns a value into a bool and
 * shows or hides every image under that id. Update calls CheckValues every frame without checking
 * Initialized. CheckValues reads the key first so the warning lights can be gated on it in the
 * same pass, and it writes to the UI mostly only when a cached value changes.
 */
namespace TellaDor.HUD
{
    using TellaDor.Services;
    using TellaDor.Services.Telemetry;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    public class HCOM_PI_Excavator_VehiclePanel : GenericPanelHandlerPI
    {
        private HDES_PI_Excavator_VehiclePanel _descriptor;
        private float _hareMod;
        /// <summary>
        /// Cached last-applied values, all starting at 0. The warning fields hold the gated result,
        /// which is 1 only when the telemetry is 1 and the key is on, not the raw reading.
        /// </summary>
        private float _rpmNorm, _rpm, _overheating, batteryFailure, inputsBlocked, breakdown, _key1On, _motorStatus, _girofaro;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_PI_Excavator_VehiclePanel) descriptor;
            base.InitializeComponent(screen, descriptor);
            Initialized = true;
        }

        protected override void InitDict()
        {
            if (_descriptor.hareImage != null)
            {
                AddSprite(TelemetryId.RabbitTurtle, _descriptor.hareImage);
            }
            if (_descriptor.tempAlertImage != null)
            {
                AddSprite(TelemetryId.Overheating, _descriptor.tempAlertImage);
            }
            if (_descriptor.engineOnImage != null)
            {
                AddSprite(TelemetryId.MotorStatus, _descriptor.engineOnImage);
            }
            if (_descriptor.battImage != null)
            {
                AddSprite(TelemetryId.BatteryFailure, _descriptor.battImage);
            }
            if (_descriptor.lockImage != null)
            {
                AddSprite(TelemetryId.InputsBlocked, _descriptor.lockImage);
            }
            if (_descriptor.alarmImage != null)
            {
                AddSprite(TelemetryId.IsBrokenDown, _descriptor.alarmImage);
            }
            if (_descriptor.girofaroImage != null)
            {
                AddSprite(TelemetryId.RotaryLight, _descriptor.girofaroImage);
            }
        }

        protected override void Update()
        {
            CheckValues();
        }

        protected override void ApplyOnPanel(TelemetryId id, float value)
        {
            bool val = (bool) ParseDataToT(value, typeof(bool));

            if (!sprites.ContainsKey(id))
            {
                return;
            }

            foreach (Image image in sprites[id])
            {
                SetActive(image, val);
            }
        }

        private void CheckValues()
        {
            if (_telemetryService.TryGetValue(TelemetryId.Key1On, out float telemetry) && telemetry != _key1On)
            {
                _key1On = telemetry;
            }

            if (ObjectUtil.IsNotNull(_descriptor.tortoiseImage) && ObjectUtil.IsNotNull(_descriptor.hareImage) && _telemetryService.TryGetValue(TelemetryId.RabbitTurtle, out telemetry))
            {
                // This block runs every frame without a change check. The hare shows only when the
                // telemetry is exactly 1 and the key is on, while the tortoise shows whenever the
                // telemetry is not 1, whatever the key.
                _hareMod = telemetry == 1f && _key1On == 1 ? 1f : 0f;
                ApplyOnPanel(TelemetryId.RabbitTurtle, _hareMod);
                SetActive(_descriptor.tortoiseImage, telemetry != 1f);
            }
            if (ObjectUtil.IsNotNull(_descriptor.rpmSlider) && _telemetryService.TryGetValue(TelemetryId.RpmNormalized, out telemetry))
            {
                if (telemetry != _rpmNorm)
                {
                    _rpmNorm = telemetry;
                    _descriptor.rpmSlider.value = _rpmNorm;
                }
            }

            if (ObjectUtil.IsNotNull(_descriptor.tempAlertImage) && _telemetryService.TryGetValue(TelemetryId.Overheating, out telemetry))
            {
                // Because the gated value is compared, turning the key off clears a lit warning
                // even while the raw telemetry stays at 1.
                if ((telemetry == 1f && _key1On == 1 ? 1f : 0f) != _overheating)
                {
                    _overheating = telemetry == 1f && _key1On == 1 ? 1f : 0f;
                    ApplyOnPanel(TelemetryId.Overheating, _overheating);
                }
            }

            if (ObjectUtil.IsNotNull(_descriptor.rpmText) && _telemetryService.TryGetValue(TelemetryId.MotorRotation, out telemetry))
            {
                if (telemetry != _rpm)
                {
                    _rpm = telemetry;
                    // RPM is shown with no decimals, so 1834.6 becomes 1835.
                    _descriptor.rpmText.text = _rpm.ToString("F0");
                }
            }

            // Battery, lock and alarm follow the same key-gated pattern as overheating.
            if (ObjectUtil.IsNotNull(_descriptor.battImage) && _telemetryService.TryGetValue(TelemetryId.BatteryFailure, out telemetry) && (telemetry == 1f && _key1On == 1 ? 1f : 0f) != batteryFailure)
            {
                batteryFailure = telemetry == 1f && _key1On == 1 ? 1f : 0f;
                ApplyOnPanel(TelemetryId.BatteryFailure, batteryFailure);
            }

            if (ObjectUtil.IsNotNull(_descriptor.lockImage) && _telemetryService.TryGetValue(TelemetryId.InputsBlocked, out telemetry) && (telemetry == 1f && _key1On == 1 ? 1f : 0f) != inputsBlocked)
            {
                inputsBlocked = telemetry == 1f && _key1On == 1 ? 1f : 0f;
                ApplyOnPanel(TelemetryId.InputsBlocked, inputsBlocked);
            }

            if (ObjectUtil.IsNotNull(_descriptor.alarmImage) && _telemetryService.TryGetValue(TelemetryId.IsBrokenDown, out telemetry) && (telemetry == 1f && _key1On == 1 ? 1f : 0f) != breakdown)
            {
                breakdown = telemetry == 1f && _key1On == 1 ? 1f : 0f;
                ApplyOnPanel(TelemetryId.IsBrokenDown, breakdown);
            }

            // Engine-on and rotary light are not gated by the key; their raw values go straight to
            // ApplyOnPanel.
            if (ObjectUtil.IsNotNull(_descriptor.engineOnImage) && _telemetryService.TryGetValue(TelemetryId.MotorStatus, out telemetry) && telemetry != _motorStatus)
            {
                _motorStatus = telemetry;
                ApplyOnPanel(TelemetryId.MotorStatus, _motorStatus);
            }

            if (ObjectUtil.IsNotNull(_descriptor.girofaroImage) && _telemetryService.TryGetValue(TelemetryId.RotaryLight, out telemetry) && telemetry != _girofaro)
            {
                _girofaro = telemetry;
                ApplyOnPanel(TelemetryId.RotaryLight, _girofaro);
            }
        }
    }
}
