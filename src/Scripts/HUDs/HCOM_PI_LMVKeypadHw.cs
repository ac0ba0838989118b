/*
 * Mirrors a keypad's LEDs and switches onto panel images and UI toggles by polling the telemetry
 * service on every Update instead of subscribing to a bus. Each reading is compared with a cached
 * copy in the fields below. ApplyOnPanel runs only when the two differ, and it switches every
 * image registered under that telemetry id. The dashboard switch reading gates the rest: while it
 * is 1, CheckValues polls the warning LEDs. When it drops, the cached LED values are zeroed and
 * their images turned off, so they are re-applied once the key returns.
 */
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HCOM_PI_LMVKeypadHw : GenericPanelHandlerPI
    {
        private HDES_PI_LMVKeypadHw _descriptor;

        /// <summary>
        /// Last applied readings. They start at 0 or false, so a first reading of 0 changes nothing
        /// and the images keep their prior state.
        /// </summary>
        private float _batteryEnabledValue;
        private bool _keyActiveValue;

        private float _ledBlinkValue;
        private float _ledSolenValue;
        private float _handBrakeValue;
        private float _ledAbsValue;
        
        private bool _keyInputState;
        private bool _absInput;
        private float _absKeyValue;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_PI_LMVKeypadHw)descriptor;
            base.InitializeComponent(screen, descriptor);
            Initialized = true;
        }

        /// <summary>
        /// Several images share one id. BatteryEnabledImage, BatteryActiveImage and KeyEnabledImage
        /// are all listed under BatteryEnabled, and KeyActiveImage and ABSEnabledImage under
        /// DashboardSwitch, so each ApplyOnPanel on those ids switches the whole group together.
        /// </summary>
        protected override void InitDict()
        {
            base.InitDict();
            
            if (_descriptor.BatteryEnabledImage != null)
            {
                AddSprite(TellaDor.Services.Telemetry.TelemetryId.BatteryEnabled, _descriptor.BatteryEnabledImage);
            }

            if (_descriptor.BatteryActiveImage != null)
            {
                AddSprite(TellaDor.Services.Telemetry.TelemetryId.BatteryEnabled, _descriptor.BatteryActiveImage);
            }

            if (_descriptor.KeyEnabledImage != null)
            {
                AddSprite(TellaDor.Services.Telemetry.TelemetryId.BatteryEnabled, _descriptor.KeyEnabledImage);
            }

            if (_descriptor.KeyActiveImage != null)
            {
                AddSprite(TellaDor.Services.Telemetry.TelemetryId.DashboardSwitch, _descriptor.KeyActiveImage);
            }

            if (_descriptor.BlinkCodeImage != null)
            {
                AddSprite(TellaDor.Services.Telemetry.TelemetryId.LedBlink, _descriptor.BlinkCodeImage);
            }

            if (_descriptor.TermoIgnitionImage != null)
            {
                AddSprite(TellaDor.Services.Telemetry.TelemetryId.LedSolen, _descriptor.TermoIgnitionImage);
            }

            if (_descriptor.HandBrakeImage != null)
            {
                AddSprite(TellaDor.Services.Telemetry.TelemetryId.HandBrake, _descriptor.HandBrakeImage);
            }

            if (_descriptor.ABSFailure != null)
            {
                AddSprite(TellaDor.Services.Telemetry.TelemetryId.LedAbs, _descriptor.ABSFailure);
            }
            
            if (_descriptor.ABSEnabledImage != null)
            {
                AddSprite(TellaDor.Services.Telemetry.TelemetryId.DashboardSwitch, _descriptor.ABSEnabledImage);
            }
            
            if (_descriptor.ABSActiveImage != null)
            {
                AddSprite(TellaDor.Services.Telemetry.TelemetryId.AbsInput, _descriptor.ABSActiveImage);
            }
        }

        protected override void Update()
        {
            // Requires both BatteryEnabledImage and KeyEnabledImage; BatteryActiveImage alone does
            // not enable this check.
            if (_descriptor.BatteryEnabledImage != null && _descriptor.KeyEnabledImage != null)
            {
                if (_telemetryService.TryGetValue(TellaDor.Services.Telemetry.TelemetryId.BatteryEnabled, out var batteryEnabled))
                {
                    if (_batteryEnabledValue != batteryEnabled)
                    {
                        _batteryEnabledValue = batteryEnabled;
                        ApplyOnPanel(TellaDor.Services.Telemetry.TelemetryId.BatteryEnabled, _batteryEnabledValue);
                    }
                }
            }

            if (_descriptor.KeyActiveImage != null)
            {
                if (_telemetryService.TryGetValue(TellaDor.Services.Telemetry.TelemetryId.DashboardSwitch, out var keyActive))
                {
                    var tempKeyState = keyActive == 1;

                    // CheckValues runs before _keyActiveValue is updated below, so on the frame
                    // the key turns on, it still sees the key as off.
                    if (keyActive == 1)
                    {
                        CheckValues();
                    }
                    else
                    {
                        // The hand brake image is hidden on every frame the key is off, bypassing
                        // ApplyOnPanel and its cache.
                        SetActive(_descriptor.HandBrakeImage, false);
                    }

                    if (_keyActiveValue != tempKeyState)
                    {
                        _keyActiveValue = tempKeyState;
                        // Passes the raw reading rather than the bool; ApplyOnPanel converts it
                        // itself.
                        ApplyOnPanel(TellaDor.Services.Telemetry.TelemetryId.DashboardSwitch, keyActive);

                        if (!_keyActiveValue)
                        {
                            // Zeroing the caches forces a re-apply later. Suppose LedBlink reads
                            // 1, goes dark here with its cache at 0, and still reads 1 when the
                            // key returns: CheckValues sees 1 != 0 and lights it again.
                            // _handBrakeValue is reset the same way after the image is hidden
                            // above.
                            _handBrakeValue = 0f;
                            _ledAbsValue = 0f;
                            _absKeyValue = 0f;
                            _ledBlinkValue = 0f;
                            _ledSolenValue = 0f;

                            ApplyOnPanel(TellaDor.Services.Telemetry.TelemetryId.LedBlink, _ledBlinkValue);
                            ApplyOnPanel(TellaDor.Services.Telemetry.TelemetryId.LedSolen, _ledSolenValue);
                            ApplyOnPanel(TellaDor.Services.Telemetry.TelemetryId.LedAbs, _ledAbsValue);
                        }
                    }
                }
            }

            if (_descriptor.KeyToggle != null)
            {
                if (_telemetryService.TryGetValue(TellaDor.Services.Telemetry.TelemetryId.KeyInputState, out var keyInputState))
                {
                    var tempState = keyInputState == 1;
                    // The cache limits writes to the toggle to actual changes in KeyInputState.
                    if (_keyInputState != tempState)
                    {
                        _keyInputState = tempState;
                        SetTelemetryParam(_descriptor.KeyToggle, _keyInputState);
                    }

                }
            }

            if (_descriptor.ABSToggle != null)
            {
                if (_telemetryService.TryGetValue(TellaDor.Services.Telemetry.TelemetryId.AbsInput, out var absInput))
                {
                    var tempAbsInput = absInput == 1;
                    // The second test re-evaluates whenever the stored gated value differs from
                    // the raw reading. Trace: absInput 1 with the key off stores 0, and each later
                    // frame recomputes because 0 != 1. Once the key is on, it stores 1 and
                    // settles. When the key turns off, _absKeyValue was zeroed above, so this
                    // block applies 0 in the same frame.
                    if (_absInput != tempAbsInput || _absKeyValue != absInput)
                    {
                        _absInput = tempAbsInput;
                        SetTelemetryParam(_descriptor.ABSToggle, _absInput);
                        _absKeyValue = _absInput && _keyActiveValue ? 1f : 0f;
                        ApplyOnPanel(TellaDor.Services.Telemetry.TelemetryId.AbsInput, _absKeyValue);
                    }

                }
            }
        }
        
        protected override void ApplyOnPanel(TellaDor.Services.Telemetry.TelemetryId id, float value)
        {
            // Every image registered under id follows the single bool parsed from value.
            var on = ((bool) ParseDataToT(value, typeof(bool)));
            foreach (var img in sprites[id])
            {
                SetActive(img, on);
            }
        }
            
        /// <summary>
        /// Called only while the dashboard switch reads 1. Each LED is re-applied only when its
        /// reading differs from its cache.
        /// </summary>
        private void CheckValues()
        {
            if (_descriptor.BlinkCodeImage != null)
            {
                if (_telemetryService.TryGetValue(TellaDor.Services.Telemetry.TelemetryId.LedBlink, out var ledBlink))
                {
                    if (_ledBlinkValue != ledBlink)
                    {
                        _ledBlinkValue = ledBlink;
                        ApplyOnPanel(TellaDor.Services.Telemetry.TelemetryId.LedBlink, _ledBlinkValue);
                    }
                }
            }

            if (_descriptor.TermoIgnitionImage != null)
            {
                if (_telemetryService.TryGetValue(TellaDor.Services.Telemetry.TelemetryId.LedSolen, out var ledSolen))
                {
                    if (_ledSolenValue != ledSolen)
                    {
                        _ledSolenValue = ledSolen;
                        ApplyOnPanel(TellaDor.Services.Telemetry.TelemetryId.LedSolen, _ledSolenValue);
                    }
                }
            }
            
            if (_descriptor.HandBrakeImage != null)
            {
                if (_telemetryService.TryGetValue(TellaDor.Services.Telemetry.TelemetryId.HandBrake, out var handBrake))
                {
                    if (_handBrakeValue != handBrake)
                    {
                        _handBrakeValue = handBrake;
                        ApplyOnPanel(TellaDor.Services.Telemetry.TelemetryId.HandBrake, _handBrakeValue);
                    }
                }
            }

            if (_descriptor.ABSFailure != null)
            {
                if (_telemetryService.TryGetValue(TellaDor.Services.Telemetry.TelemetryId.LedAbs, out var ledAbs))
                {
                    if (_ledAbsValue != ledAbs)
                    {
                        // The cache holds the gated value but is compared with the raw one. On the
                        // first key-on frame the key flag is still false, so a raw 1 is stored as
                        // 0. On the next frame the code sees 0 != 1, then stores and shows 1.
                        _ledAbsValue = ledAbs == 1 && _keyActiveValue ? 1f : 0f;
                        ApplyOnPanel(TellaDor.Services.Telemetry.TelemetryId.LedAbs, _ledAbsValue);
                    }
                }
            }
        }

        private void SetTelemetryParam(Toggle toggle, bool data)
        {
            toggle.isOn = data;
        }
    }
}
