/*
 * Each frame, polls telemetry for the battery, key input, dashboard switch, light states and the
 * warning and fog button inputs, and drives the lights panel images and toggles from them. A
 * LightsHandler built from the same descriptor and the coroutine service runs the warning blink
 * and shares the initial animation flag. Turning the battery on while the warning input is 1
 * starts the blink, and turning it off stops the blink and hides the beam and position images.
 * Light images are refreshed by CheckLights while key input and battery are both 1, or while the
 * dashboard switch reads 1. Fog images also depend on their button state.
 */
using TellaDor.Services.Telemetry;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HCOM_PI_LMVLights : GenericPanelHandlerPI
    {
        HDES_LMVLights _descriptor;
        LightsHandler _lightsHandler;

        /// <summary>
        /// Last light states as bools. The fog values are reused to restore the fog images when the
        /// dashboard switch comes back on.
        /// </summary>
        bool _positionLightsValue, _dipLightsValue, _highBeamLightsValue, _frontFogLightsValue, _rearFogLightsValue;
        /// <summary>
        /// Last telemetry floats. They start at 0, so a first reading of 1 counts as a change.
        /// </summary>
        float _keyActiveValue, _batteryEnabled, _warningToggle, _frontFogButton, _rearFogButton;
        bool _indicatorsLightsValue;
        private bool _keyInputState;

        /// <summary>
        /// Set when the warning blink has been started, so a second start is skipped until input or
        /// battery turns it off.
        /// </summary>
        bool isWarningBlinking = false;

        /// <summary>
        /// Setter-only override that forwards the flag to the lights handler, keeping the panel and
        /// the handler in step.
        /// </summary>
        protected override bool IsInitialAnimation
        {
            set
            {
                base.IsInitialAnimation = value;
                _lightsHandler.IsInitialAnimation = value;
            }
        }

        /// <summary>
        /// The handler is created before the base call, so the IsInitialAnimation setter, which
        /// forwards to it, already has a target.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_LMVLights)descriptor;
            _lightsHandler = new LightsHandler(_descriptor, coroutineService);
            base.InitializeComponent(screen, descriptor);
            Initialized = true;
        }

        /// <summary>
        /// Both fog icons share the DashboardSwitch key, and both blinkers share the Indicators
        /// key, so each group is switched together. Unassigned images are skipped.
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

            if (_descriptor.FrontFogLights != null)
            {
                AddSprite(TelemetryId.FrontFogLights, _descriptor.FrontFogLights);
            }

            if (_descriptor.RearFogLights != null)
            {
                AddSprite(TelemetryId.RearFogLights, _descriptor.RearFogLights);
            }

            if (_descriptor.WarningLight != null)
            {
                AddSprite(TelemetryId.WarningLights, _descriptor.WarningLight);
            }

            if (_descriptor.FrontFogIcon != null)
            {
                AddSprite(TelemetryId.DashboardSwitch, _descriptor.FrontFogIcon);
            }

            if (_descriptor.RearFogIcon != null)
            {
                AddSprite(TelemetryId.DashboardSwitch, _descriptor.RearFogIcon);
            }

            if (_descriptor.LeftBlinker != null)
            {
                AddSprite(TelemetryId.Indicators, _descriptor.LeftBlinker);
            }
            if (_descriptor.RightBlinker != null)
            {
                AddSprite(TelemetryId.Indicators, _descriptor.RightBlinker);
            }
        }

        protected override void Update()
        {
            if (_telemetryService.TryGetValue(TelemetryId.BatteryEnabled, out float value))
            {
                if (_batteryEnabled != value)
                {
                    _batteryEnabled = value;
                    if (value == 1)
                    {
                        // The warning input was already on when the battery came on. The blink
                        // starts and the method returns, which skips the rest of this frame, and
                        // the next frame continues from there.
                        if (_warningToggle == 1f && isWarningBlinking == false)
                        {
                            isWarningBlinking = true;
                            SetActive(_descriptor.WarningLightOFF, false);
                            _lightsHandler.CheckWarningBlink(false, false, true);
                            return;
                        }
                        else
                            SetActive(_descriptor.WarningLight, true);
                    }
                    else
                    {
                        // Battery off: the blink stops, the OFF image is shown, and the position
                        // and beam images are hidden.
                        isWarningBlinking = false;
                        _lightsHandler.CheckWarningBlink(false, false, false);
                        SetActive(_descriptor.WarningLight, false);
                        SetActive(_descriptor.WarningLightOFF, true);
                        SetActive(_descriptor.BeamLights, false);
                        SetActive(_descriptor.FullBeamLights, false);
                        SetActive(_descriptor.PositionLights, false);
                    }
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.KeyInputState, out value))
            {
                _keyInputState = value == 1f;
            }

            // Refreshes lights every frame while both key input and battery read 1.
            if (_keyInputState && _batteryEnabled == 1f)
            {
                        CheckLights();
            }

            if (_telemetryService.TryGetValue(TelemetryId.DashboardSwitch, out value))
            {
                // On a switch change, its icons follow the value. A value of 0 hides every light
                // image, and any other value restores the fog images from the last stored fog
                // light states.
                if (value != _keyActiveValue)
                {
                    ApplyOnPanel(TelemetryId.DashboardSwitch, value);
                    if (value == 0f)
                    {
                        SetActive(_descriptor.BeamLights, false);
                        SetActive(_descriptor.FullBeamLights, false);
                        SetActive(_descriptor.FrontFogLights, false);
                        SetActive(_descriptor.RearFogLights, false);
                        SetActive(_descriptor.PositionLights, false);
                        SetActive(_descriptor.LeftBlinker, false);
                        SetActive(_descriptor.RightBlinker, false);
                    }
                    else
                    {
                        SetActive(_descriptor.FrontFogLights, _frontFogLightsValue);
                        SetActive(_descriptor.RearFogLights, _rearFogLightsValue);
                    }
                    }

                    // The switch value is stored every frame. While it reads 1, CheckLights runs
                    // on top of the key and battery call above.
                    _keyActiveValue = value;
                    if (_keyActiveValue == 1)
                    {
                        CheckLights();
                    }
            }

            // Button inputs are checked every frame, whatever the battery or switch state.
            CheckToggles();
        }


        /// <summary>
        /// Any value other than 0 turns the toggle on.
        /// </summary>
        void SetTelemetryParam(Toggle toggle, float data)
        {
            toggle.isOn = data == 0f ? false : true;
        }

        /// <summary>
        /// Lights fw inputs
        /// </summary>
        void CheckToggles()
        {
            // On a change, the warning toggle follows the input. A value of 0 stops the blink and
            // shows the OFF image only when the battery is off. Any other value starts the blink
            // only with the battery at 1. With the battery at 0, the blink starts later in Update,
            // when the battery turns on.
            if (_telemetryService.TryGetValue(TelemetryId.WarningInput, out float value))
            {
                if (value != _warningToggle)
                {
                    _warningToggle = value;
                    SetTelemetryParam(_descriptor.warningButton, _warningToggle);

                    if (value == 0f)
                    {
                        isWarningBlinking = false;
                        _lightsHandler.CheckWarningBlink(false, false, false);
                        if (_batteryEnabled == 0f)
                        {
                            SetActive(_descriptor.WarningLight, false);
                            SetActive(_descriptor.WarningLightOFF, true);
                        }
                    }
                    else
                    {
                        if (_batteryEnabled == 1f)
                        {
                            if (isWarningBlinking == false)
                            {
                                isWarningBlinking = true;
                                _lightsHandler.CheckWarningBlink(false, false, true);
                                SetActive(_descriptor.WarningLightOFF, false);
                            }
                        }
                    }
                }
            }
            // A front fog button value of 1 shows the image only while the switch reads 1, and 0
            // hides it. Other values only update the toggle.
            if (_telemetryService.TryGetValue(TelemetryId.FrontFogInput, out value))
            {
                 if (value != _frontFogButton)
                {
                    _frontFogButton = value;
                    SetTelemetryParam(_descriptor.frontFogButton, _frontFogButton);

                    if (value == 1f)
                    {
                        if (_keyActiveValue == 1)
                            SetActive(_descriptor.FrontFogLights, true);
                    }

                    if (value == 0f)
                    {
                        SetActive(_descriptor.FrontFogLights, false);
                    }
                }
            }
            // The rear fog button follows the same rules as the front fog button.
            if (_telemetryService.TryGetValue(TelemetryId.RearFogInput, out value))
            {
                if (value != _rearFogButton)
                {
                    _rearFogButton = value;
                    SetTelemetryParam(_descriptor.rearFogButton, _rearFogButton);

                    if (value == 1f)
                    {
                        if (_keyActiveValue == 1)
                            SetActive(_descriptor.RearFogLights, true);
                    }

                    if (value == 0f)
                    {
                        SetActive(_descriptor.RearFogLights, false);
                    }
                }
            }
        }

        /// <summary>
        /// Converts the value to bool through ParseDataToT, then sets every image registered under
        /// the id. An id with no images returns without changes.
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
        /// Each light group is refreshed only if its image is assigned. Both blinkers are driven by
        /// the same Indicators value, and any value above 0 shows both.
        /// </summary>
        void CheckLights()
        {
            if (_descriptor.LeftBlinker != null && _descriptor.RightBlinker != null)
            {
                if (_telemetryService.TryGetValue(TelemetryId.Indicators, out float value))
                {
                    _indicatorsLightsValue = value > 0;
                    SetActive(_descriptor.LeftBlinker, _indicatorsLightsValue);
                    SetActive(_descriptor.RightBlinker, _indicatorsLightsValue);
                }
            }
            if (_descriptor.PositionLights != null)
            {
                if (_telemetryService.TryGetValue(TelemetryId.PositionLights, out float value))
                {
                    _positionLightsValue = value == 1;
                    ApplyOnPanel(TelemetryId.PositionLights, value);
                }
            }
            if (_descriptor.BeamLights != null)
            {
                if (_telemetryService.TryGetValue(TelemetryId.DipLights, out float value))
                {
                    _dipLightsValue = value == 1;
                    ApplyOnPanel(TelemetryId.DipLights, value);
                }
            }
            if (_descriptor.FullBeamLights != null)
            {
                if (_telemetryService.TryGetValue(TelemetryId.HighBeam, out float value))
                {
                    _highBeamLightsValue = value == 1;
                    ApplyOnPanel(TelemetryId.HighBeam, value);
                }
            }
            if (_descriptor.FrontFogLights != null)
            {
                if (_telemetryService.TryGetValue(TelemetryId.FrontFogLights, out float value))
                {
                    _frontFogLightsValue = value == 1;
                    ApplyOnPanel(TelemetryId.FrontFogLights);

                    // The fog image is forced on only when both the light value and the button
                    // read 1. For example, light 1 with button 0 is not forced on here.
                    if (value == 1 && _frontFogButton == 1f)
                    {
                        SetActive(_descriptor.FrontFogLights, true);
                    }
                }
            }
            if (_descriptor.RearFogLights != null)
            {
                if (_telemetryService.TryGetValue(TelemetryId.RearFogLights, out float value))
                {
                    _rearFogLightsValue = value == 1;
                    ApplyOnPanel(TelemetryId.RearFogLights);

                    if (value == 1 && _rearFogButton == 1f)
                    {
                        SetActive(_descriptor.RearFogLights, true);
                    }
                }
            }
        }

        /// <summary>
        /// Lets the lights handler stop its own work when this component is destroyed.
        /// </summary>
        void OnDestroy()
        {
            _lightsHandler.OnDestroy();
        }
    }
}
