/*
 * Shows the dumper's breakdown lamps, a shared brake/steering warning lamp and a blinking general
 * warning lamp, all driven by telemetry values in which 1 means active. InitializeComponent
 * registers one image per configured breakdown in the Breakdowns dictionary. Update then polls
 * telemetry each frame through CheckBreakdowns, which sends only changed values to
 * SetBreakdownState or the brake lamp and ends with CheckDumperWarning. The general warning blinks
 * through a coroutine started and stopped via coroutineService, and _corrutineRunning keeps a
 * second one from starting. Polling is skipped until Initialized is set and while the base initial
 * animation plays.
 */
using System.Collections.Generic;
using UnityEngine;
using TellaDor.Services;
using TellaDor.Services.Telemetry;

namespace TellaDor.HUD
{
    /// <summary>
    /// Component for displaying breakdowns
    /// </summary>
    public class HCOM_PI_DP_Breakdowns : GenericPanelHandlerPI
    {
        /// <summary>
        /// Cast in InitializeComponent before anything there reads it; InitializeBreakdowns depends
        /// on it already being set.
        /// </summary>
        private HDES_PI_DP_Breakdowns _descriptor;

        /// <summary>
        /// Last telemetry values seen for each breakdown; a reading updates a lamp only when it
        /// differs from these. They start at 0, so a first reading of 0 changes nothing and the
        /// lamp keeps whatever state it had.
        /// </summary>
        private float _dumperNoFuel;
        private float _dumperTransmFailure;
        private float _dumperEngineFailure;
        /// <summary>
        /// Set to 1 when the blink starts and to 0 when every warning input reads 0; the lamp's
        /// state after stopping is derived from it.
        /// </summary>
        private float _dumperWarning;

        /// <summary>
        /// Last low-battery, brake-oil and steering-oil readings. brakeValue and steeringValue are
        /// kept side by side because both feed the single WarningBrakeOn lamp.
        /// </summary>
        private float battValue;
        private float brakeValue;
        private float steeringValue;

        /// <summary>
        /// Seconds between toggles of the warning lamp; a full on-off period is twice this, 1 s at
        /// 0.5.
        /// </summary>
        private float _blinkRate = 0.5f;

        /// <summary>
        /// Handle of the running blink coroutine, kept so CheckDumperWarning can stop that exact
        /// instance.
        /// </summary>
        IEnumerator<float> _warningCoroutine;
        /// <summary>
        /// Guards against starting a second blink coroutine while one is already running.
        /// </summary>
        bool _corrutineRunning;

        /// <summary>
        /// <see cref="GenericPanelHandlerPI"/>
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            
            _descriptor = (HDES_PI_DP_Breakdowns) descriptor;

            InitializeBreakdowns();
            base.InitializeComponent(screen, descriptor);

            Initialized = true;
        }

        /// <summary>
        /// Registers a BreakdownSettings for each breakdown image the descriptor provides, each
        /// starting disabled. The Unity object tests skip images that are not assigned.
        /// Dictionary.Add throws on a repeated key, so this must run only once per instance.
        /// </summary>
        private void InitializeBreakdowns()
        {
            if (_descriptor.DumperFuelFailure)
            {
                Breakdowns.Add(VehicleDynamics.Breakdown.Id.FuelEmptyDumper, new BreakdownSettings(_descriptor.DumperFuelFailure, false));
            }
            if (_descriptor.DumperTransmissionFailure)
            {
                Breakdowns.Add(VehicleDynamics.Breakdown.Id.LowTransmissionOilPressureDumper, new BreakdownSettings(_descriptor.DumperTransmissionFailure, false));
            }
            if (_descriptor.DumperEngineFailure)
            {
                Breakdowns.Add(VehicleDynamics.Breakdown.Id.LowEngineOilPressureDumper, new BreakdownSettings(_descriptor.DumperEngineFailure, false));
            }
            if (_descriptor.BatteryOn)
            {
                Breakdowns.Add(VehicleDynamics.Breakdown.Id.LowBatteryDumper, new BreakdownSettings(_descriptor.BatteryOn, false));
            }
            // The brake lamp is not a registered breakdown, so it is hidden directly rather than
            // through Breakdowns.
            if (_descriptor.WarningBrakeOn.IsNotNull())
            {
                SetActive(_descriptor.WarningBrakeOn, false);
            }
        }

        /// <summary>
        /// <see cref="GenericPanelHandlerPI.SetInitialValues"/>
        /// </summary>
        protected override void SetInitialValues()
        {
            // Base setup runs first, then every registered breakdown image is hidden so the panel
            // starts dark.
            base.SetInitialValues();
            ShutoffBreakdowns();
        }

        /// <summary>
        /// <see cref="GenericPanelHandlerPI.InitDict"/>
        /// </summary>
        protected override void InitDict()
        {

            // Maps each telemetry id to the same image registered in InitializeBreakdowns, under
            // the same conditions, so both tables cover the same set of breakdowns.
            if (_descriptor.DumperFuelFailure)
            {
                AddSprite(TelemetryId.FuelEmptyDumper, _descriptor.DumperFuelFailure);
            }
            if (_descriptor.DumperTransmissionFailure)
            {
                AddSprite(TelemetryId.LowTransmissionOilPressureDumper, _descriptor.DumperTransmissionFailure);
            }
            if (_descriptor.DumperEngineFailure)
            {
                AddSprite(TelemetryId.LowEngineOilPressureDumper, _descriptor.DumperEngineFailure);
            }
            if (_descriptor.BatteryOn)
            {
                AddSprite(TelemetryId.LowBatteryDumper, _descriptor.BatteryOn);
            }
        }

        /// <summary>
        /// <see cref="GenericPanelHandlerPI.DisplayIndicators"/>
        /// </summary>
        protected override void DisplayIndicators(bool state)
        {
            // After the base handles the common indicators, the two lamps owned here are hidden
            // whatever state is passed; only ForceDisplayIndicators can light them.
            base.DisplayIndicators(state);
            if (_descriptor.WarningBrakeOn != null)
            {
                SetActive(_descriptor.WarningBrakeOn, false);
            }
            if (_descriptor.DumperWarning != null)
            {
                SetActive(_descriptor.DumperWarning, false);
            }
        }

        /// <summary>
        /// <see cref="GenericPanelHandlerPI.ForceDisplayIndicators"/>
        /// </summary>
        protected override void ForceDisplayIndicators(bool state)
        {
            // Unlike DisplayIndicators, this passes state through, so both extra lamps follow a
            // forced on or off.
            base.ForceDisplayIndicators(state);
            if (_descriptor.WarningBrakeOn != null)
            {
                SetActive(_descriptor.WarningBrakeOn, state);
            }
            if (_descriptor.DumperWarning != null)
            {
                SetActive(_descriptor.DumperWarning, state);
            }
        }

        /// <summary>
        /// <see cref="GenericPanelHandlerPI.Update"/>
        /// </summary>
        protected override void Update()
        {
            // Nothing is polled before InitializeComponent finishes, because the descriptor is not
            // set until then.
            if (!Initialized)
            {
                return;
            }
            base.Update();
            // Telemetry is ignored while the base initial animation plays, so polled values cannot
            // override it.
            if(IsInitialAnimation) return;
            CheckBreakdowns();
        }

        /// <summary>
        /// Check and update the breakdowns iten
        /// </summary>
        void CheckBreakdowns()
        {
            // Each block below reads one telemetry value and stores it only if it changed. Exactly
            // 1 counts as active, so any other value, such as 0.5, turns the breakdown off. Blocks
            // whose image is missing from the descriptor are skipped.
            if (_descriptor.DumperFuelFailure != null) {
                if (_telemetryService.TryGetValue(TelemetryId.FuelEmptyDumper, out float value)) {
                    if (value != _dumperNoFuel) {
                       _dumperNoFuel = value;
                       SetBreakdownState(VehicleDynamics.Breakdown.Id.FuelEmptyDumper, _dumperNoFuel == 1f);
                    }
               }
            }

            if (_descriptor.DumperTransmissionFailure != null) {
                if (_telemetryService.TryGetValue(TelemetryId.LowTransmissionOilPressureDumper, out float value)) {
                    if (value != _dumperTransmFailure) {
                       _dumperTransmFailure = value;
                       SetBreakdownState(VehicleDynamics.Breakdown.Id.LowTransmissionOilPressureDumper, _dumperTransmFailure == 1f);
                    }
                }
            }

            if (_descriptor.DumperEngineFailure != null)
            {
                if (_telemetryService.TryGetValue(TelemetryId.LowEngineOilPressureDumper, out float value))
                {
                    if (value != _dumperEngineFailure)
                    {
                        _dumperEngineFailure = value;
                        SetBreakdownState(VehicleDynamics.Breakdown.Id.LowEngineOilPressureDumper, _dumperEngineFailure == 1f);
                    }
                }
            }

            if (_descriptor.BatteryOn != null)
            {
                if (_telemetryService.TryGetValue(TelemetryId.LowBatteryDumper, out float value))
                {
                    if (value != battValue)
                    {
                        battValue = value;
                        SetBreakdownState(VehicleDynamics.Breakdown.Id.LowBatteryDumper, battValue == 1f);
                    }
                }
            }

            // Brake and steering oil pressure share the WarningBrakeOn lamp, which stays lit while
            // either stored value equals 1. With brake at 1 and steering at 0 it is on; when brake
            // drops to 0 it goes off unless steering reads 1.
            if (_telemetryService.TryGetValue(TelemetryId.LowBrakeOilPressureDumper, out float value2))
            {
                if (_descriptor.WarningBrakeOn != null)
                {
                    if (value2 != brakeValue)
                    {
                        brakeValue = value2;
                        SetActive(_descriptor.WarningBrakeOn, brakeValue == 1f || steeringValue == 1f);
                    }
                }
            }

            // value2 is reused for the steering reading, and the same combined expression is
            // recomputed so a steering change cannot turn off a lamp lit by the brake.
            if (_telemetryService.TryGetValue(TelemetryId.LowSteeringOilPressureDumper, out value2))
            {
                if (_descriptor.WarningBrakeOn != null)
                {
                    if (value2 != steeringValue)
                    {
                        steeringValue = value2;
                        SetActive(_descriptor.WarningBrakeOn, brakeValue == 1f || steeringValue == 1f);
                    }
                }
            }
            // Runs on every polled frame, whether or not any breakdown value changed.
            CheckDumperWarning();
        }

        /// <summary>
        /// Check The actual status of the dumper warning
        /// </summary>
        void CheckDumperWarning()
        {
            // Acts only when all nine telemetry reads succeed; if any id has no value, the lamp is
            // left as it is.
            if (_descriptor.DumperWarning != null) {
                if (_telemetryService.TryGetValue(TelemetryId.HighBrakeTemperatureDumper, out float brakeTempDumper) &&
                    _telemetryService.TryGetValue(TelemetryId.HighEngineTemperatureDumper, out float highoilTempDumper) &&
                    _telemetryService.TryGetValue(TelemetryId.LowBatteryDumper, out float lowBattDumper) &&
                    _telemetryService.TryGetValue(TelemetryId.LowSteeringOilPressureDumper, out float lowSteeringDumper) &&
                    _telemetryService.TryGetValue(TelemetryId.LowBrakeOilPressureDumper, out float lowBrakeDumper) &&
                    _telemetryService.TryGetValue(TelemetryId.LowTransmissionOilPressureDumper, out float lowTransDumper) &&
                    _telemetryService.TryGetValue(TelemetryId.LowEngineOilPressureDumper, out float lowOilDumper) &&
                    _telemetryService.TryGetValue(TelemetryId.LowTransmissionOilPressureDumper, out float lowtransDumper) &&
                    _telemetryService.TryGetValue(TelemetryId.HighTransmissionTemperatureDumper, out float highTransmDumper)) {
                    // Any input at 1 starts the blink, once. The stop branch needs every input at
                    // exactly 0, so a mix of 0 and other non-1 values leaves the current state
                    // unchanged.
                    if (brakeTempDumper == 1f || highoilTempDumper == 1f || lowBattDumper == 1f || lowSteeringDumper == 1f ||
                        lowBrakeDumper == 1f || lowTransDumper == 1f || lowOilDumper == 1f || lowtransDumper == 1f ||
                        highTransmDumper == 1f) {
                        if (!_corrutineRunning) {
                            _corrutineRunning = true;
                            _dumperWarning = 1f;
                            _warningCoroutine = WarningBlink(_blinkRate);
                            coroutineService.StartCoroutine(this, _warningCoroutine);
                        }
                    }
                    else if (brakeTempDumper == 0f && highoilTempDumper == 0f && lowBattDumper == 0f && lowSteeringDumper == 0f &&
                        lowBrakeDumper == 0f && lowTransDumper == 0f && lowOilDumper == 0f && lowtransDumper == 0f &&
                        highTransmDumper == 0f) {
                        // Stopping ends the stored coroutine and clears the running flag so a
                        // later warning can restart the blink. It then hides the lamp, which may
                        // have been left lit mid-blink.
                        _dumperWarning = 0f;
                        if (_warningCoroutine.IsNotNull())
                        {
                            coroutineService.StopCoroutine(this, _warningCoroutine);
                        }
                        _corrutineRunning = false;
                        SetActive(_descriptor.DumperWarning, _dumperWarning == 1f);
                    }
                }
            }
        }

        /// <summary>
        /// Set breakdown state
        /// </summary>
        /// <param name="id">Id of the breakdown</param>
        /// <param name="value">Enable disable flag</param>
        public void SetBreakdownState(VehicleDynamics.Breakdown.Id id, bool value)
        {
            // && binds tighter than ||, so lamps may light when the engine runs, or when KeyState
            // is 1 with the engine stopped and EngineRunningExists false.
            if (this.IsEngineRunning || this.KeyState == 1 && !this.IsEngineRunning && !this.EngineRunningExists)
            {
                //Encendido
                foreach (var _breakDown in Breakdowns)
                {
                    // Each registered breakdown with an image has its Enabled flag set to value,
                    // and the image for id is shown or hidden. Breakdowns[id] throws if id was not
                    // registered, so callers pass only ids added in InitializeBreakdowns.
                    if (this.Breakdowns[_breakDown.Key].Sprite) 
                    {
                        this.Breakdowns[_breakDown.Key].Enabled = value;
                        SetActive(Breakdowns[id].Sprite, value);
                    }
                }
            }
            else
            {
                // When the ignition conditions are not met, the lamp for id is only hidden;
                // Enabled flags stay unchanged.
                SetActive(Breakdowns[id].Sprite, false);
            }
        }

        /// <summary>
        /// Apply those breakdowns on leds
        /// </summary>
        public virtual void ShutoffBreakdowns()
        {
            // Hides the images only; Enabled flags are left as they are.
            foreach (var _breakDown in Breakdowns)
            {
                if (this.Breakdowns[_breakDown.Key].Sprite)
                {
                    SetActive(Breakdowns[_breakDown.Key].Sprite, false);
                }
            }
        }

        /// <summary>
        /// Corrutine for blinking the warning
        /// </summary>
        /// <param name="blinkRate"> The time in seconds to blink</param>
        IEnumerator<float> WarningBlink(float blinkRate)
        {
            // Starts hidden, and the first toggle lights the lamp at once. With blinkRate 0.5 it
            // is on at 0 s, off at 0.5 s and on again at 1 s, until stopped through
            // coroutineService.
            bool lastStatus = false;
            SetActive(_descriptor.DumperWarning, false);
            while (true)
            {
                lastStatus = !lastStatus;
                SetActive(_descriptor.DumperWarning, lastStatus);
                yield return CoroutineUtils.WaitForSeconds(blinkRate);
            }
        }

        /// <inheritdoc />
        public void OnDestroy()
        {
            // Stops every coroutine this component started through coroutineService, including the
            // blink loop.
            coroutineService.StopAllCoroutines(this);
        }

        /// <summary>
        /// Keyed by breakdown id; each entry pairs the lamp image with its last enabled state.
        /// </summary>
        public Dictionary<VehicleDynamics.Breakdown.Id, BreakdownSettings> Breakdowns { set; get; } = new ();

        /// <summary>
        /// Pairs a lamp image with an enabled flag; the image is fixed at construction while the
        /// flag changes at runtime.
        /// </summary>
        public class BreakdownSettings
        {
            public BreakdownSettings(UnityEngine.UI.Image image, bool value)
            {
                Sprite = image;
                Enabled = value;
            }

            public UnityEngine.UI.Image Sprite { get; }
            public bool Enabled { get; set; }
        }


    }
}
