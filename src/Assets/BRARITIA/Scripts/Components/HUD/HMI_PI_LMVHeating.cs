/*
 * Each frame, polls telemetry for the battery, the dashboard switch and the mirror, windshield and
 * aux heating values, and mirrors them onto images and toggles. Cached floats make each item react
 * only when its value changes. The dashboard switch gates the heating images: while it reads 1,
 * CheckValues shows each heating image whose value is 1, and otherwise the images are hidden and
 * their caches reset to 0. The toggles follow the raw heating values whatever the switch reads,
 * and the aux icon follows the battery.
 */
using TellaDor.Services.Telemetry;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HCOM_PI_LMVHeating : GenericPanelHandlerPI
    {
        HDES_PI_LMVHeating _descriptor;

        /// <summary>
        /// True when the dashboard switch last read exactly 1.
        /// </summary>
        bool _keyActiveValue;
        /// <summary>
        /// The *Value fields hold the displayed heating states and are zeroed while the switch is
        /// off, so a heating value of 1 differs from them and is shown again when the switch
        /// returns. The *Toggle fields hold the last raw value pushed to each toggle.
        /// </summary>
        float _mirrorHeatingValue, _windshieldHeatingValue, _auxHeatingValue, _mirrorHeatingToggle, _windshieldHeatingToggle,
            _auxHeatingToggle, _batteryEnabled;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_PI_LMVHeating)descriptor;
            base.InitializeComponent(screen, descriptor);
            Initialized = true;
        }

        /// <summary>
        /// Both the mirror and windshield icons are registered under DashboardSwitch, so one
        /// ApplyOnPanel call for the switch shows or hides both. The aux icon is not registered and
        /// is driven by the battery instead. Unassigned images are skipped.
        /// </summary>
        protected override void InitDict()
        {
            base.InitDict();

            if (_descriptor.mirrorHeatingImage != null)
            {
                AddSprite(TelemetryId.MirrorHeating, _descriptor.mirrorHeatingImage);
            }

            if (_descriptor.mirrorHeatingIcon != null)
            {
                AddSprite(TelemetryId.DashboardSwitch, _descriptor.mirrorHeatingIcon);
            }

            if (_descriptor.windshieldHeatingImage != null)
            {
                AddSprite(TelemetryId.WindshieldHeating, _descriptor.windshieldHeatingImage);
            }

            if (_descriptor.windshieldHeatingIcon != null)
            {
                AddSprite(TelemetryId.DashboardSwitch, _descriptor.windshieldHeatingIcon);
            }

            if (_descriptor.auxHeatingImage != null)
            {
                AddSprite(TelemetryId.AuxHeating, _descriptor.auxHeatingImage);
            }
        }

        protected override void Update()
        {
            if (_telemetryService.TryGetValue(TelemetryId.BatteryEnabled, out float value))
            {
                if (_batteryEnabled != value)
                {
                    _batteryEnabled = value;
                    // Only a battery value of exactly 1 shows the aux icon, and any other value
                    // hides it.
                    if (value == 1)
                    {
                        SetActive(_descriptor.auxHeatingIcon, true);
                    }
                    else
                    {
                        SetActive(_descriptor.auxHeatingIcon, false);
                    }
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.DashboardSwitch, out value))
            {
                // This parses as (value == 1) != _keyActiveValue, so the icons are redrawn only
                // when the switch moves into or out of 1.
                if (value == 1 != _keyActiveValue)
                {
                    ApplyOnPanel(TelemetryId.DashboardSwitch, value);
                }

                _keyActiveValue = value == 1 ? true : false;

                // This runs every frame: while the switch reads 1 the heating images are checked,
                // and otherwise they are hidden and their caches zeroed.
                if (_keyActiveValue)
                {
                    CheckValues();
                }
                else
                {
                    _mirrorHeatingValue = 0;
                    _windshieldHeatingValue = 0;
                    _auxHeatingValue = 0;
                    SetActive(_descriptor.auxHeatingImage, false);
                    SetActive(_descriptor.windshieldHeatingImage, false);
                    SetActive(_descriptor.mirrorHeatingImage, false);
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.MirrorHeating, out value))
            {
                // The toggles follow the raw value, even while the switch is off.
                bool toggleValue = value == 1;
                if (_mirrorHeatingToggle != value)
                {
                    _mirrorHeatingToggle = value;
                    SetTelemetryParam(_descriptor.mirrorHeatingToogle, toggleValue);
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.WindshieldHeating, out value))
            {
                bool toggleValue = value == 1;
                if (_windshieldHeatingToggle != value)
                {
                    _windshieldHeatingToggle = value;
                    SetTelemetryParam(_descriptor.windshieldHeatingToogle, toggleValue);
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.AuxHeating, out value))
            {
                bool toggleValue = value == 1;
                if (_auxHeatingToggle != value)
                {
                    _auxHeatingToggle = value;
                    SetTelemetryParam(_descriptor.auxHeatingToogle, toggleValue);
                }
            }
        }

        /// <summary>
        /// Converts the value to bool through ParseDataToT before the lookup, then sets every image
        /// registered under the id. An id with no images returns without changes.
        /// </summary>
        protected override void ApplyOnPanel(TelemetryId id, float value)
        {
            bool inValue = (bool)ParseDataToT(value, typeof(bool));

            if (!sprites.ContainsKey(id))
            {
                return;
            }

            foreach (Image image in sprites[id])
            {
                SetActive(image, inValue);
            }
        }

        /// <summary>
        /// For example, with mirror telemetry at 1 and the cache at 0, the cache becomes 1 and the
        /// mirror image is shown. On the following frames 1 equals the cache, and nothing is
        /// redrawn.
        /// </summary>
        void CheckValues()
        {
            if (_telemetryService.TryGetValue(TelemetryId.MirrorHeating, out float value))
            {
                if (_mirrorHeatingValue != value)
                {
                    _mirrorHeatingValue = (value == 1 && _keyActiveValue) ? 1 : 0;
                    ApplyOnPanel(TelemetryId.MirrorHeating, _mirrorHeatingValue);
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.WindshieldHeating, out value))
            {
                if (_windshieldHeatingValue != value)
                {
                    _windshieldHeatingValue = (value == 1 && _keyActiveValue) ? 1 : 0;
                    ApplyOnPanel(TelemetryId.WindshieldHeating, _windshieldHeatingValue);
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.AuxHeating, out value))
            {
                if (_auxHeatingValue != value)
                {
                    _auxHeatingValue = (value == 1 && _keyActiveValue) ? 1 : 0;
                    ApplyOnPanel(TelemetryId.AuxHeating, _auxHeatingValue);
                }
            }

        }

        /// <summary>
        /// Assigning isOn on a UnityEngine.UI Toggle raises its onValueChanged event when the value
        /// actually changes.
        /// </summary>
        void SetTelemetryParam(Toggle toggle, bool data)
        {
            toggle.isOn = data;
        }
    }
}
