/*
 * Runs the automatic tyre inflation panel. Update polls inflation telemetry while the engine runs
 * and passes changes to an AutomaticInflationHandler built from the descriptor, which drives the
 * lights. Nothing after the on/off reading is processed while inflation is off. Pressure
 * selection, speed warnings and burst warnings are shown by coroutines that loop on the cached
 * fields, so they follow later readings without restarting, and flag fields stop a second copy of
 * each from starting. The ignition key adds a two-second light test at key 0 and a full reset at
 * key -1.
 */
using TellaDor.Services.Telemetry;
using System.Collections;
using UnityEngine;
using TellaDor.HUD;

namespace TellaDor.HUD
{
    public class HCOM_PI_LMVAutomaticInflation : GenericPanelHandlerPI
    {
        private HDES_LMVAutomaticInflation _descriptor;
        /// <summary>
        /// A value of -1 means no reading yet, so the first telemetry value, even 0, counts as a
        /// change and is applied.
        /// </summary>
        private float currentPressure = -1;
        private float loadValue = -1;
        private float standByValue = -1;

        /// <summary>
        /// Blink counter used by the SelectPressure coroutine.
        /// </summary>
        private int pressureCount;
        private int inflationSpeed = -1;
        private int inflationBurst = -1;

        /// <summary>
        /// Last InflationOn reading. While it is 0, CheckValues returns right after reading it.
        /// </summary>
        private float onValue;

        /// <summary>
        /// Each flag is set while its warning coroutine runs, so a new reading only updates the
        /// cached value that the running loop reads.
        /// </summary>
        private bool isSpeedLedOn;
        private bool isBurstLedOn;

        private bool isSpeedLedOnBurst;

        private AutomaticInflationHandler _automaticInflationHandler;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            _descriptor = (HDES_LMVAutomaticInflation) descriptor;
            _automaticInflationHandler = new AutomaticInflationHandler(_descriptor);
            Initialized = true;
        }

        #region IGNITION
        protected override void OnIgnitionKey(int _keyState)
        {
            KeyState = _keyState;
            if (KeyState == 0 && !IsEngineRunning)
            {
                _automaticInflationHandler.LightsOnIgnition();
                // Invoke calls the method by name after 2 seconds, so renaming TurnOffLights stops
                // the lights turning off without causing a compile error.
                Invoke("TurnOffLights", 2);
            }
            else if (KeyState == -1)
            {
                // Resetting the caches to -1 makes every reading count as new once the key comes
                // back, so the panel is redrawn from scratch.
                onValue = 0;
                currentPressure = -1;
                loadValue = -1;
                standByValue = -1;
                ResetSpeedandBurstLeds();
                _automaticInflationHandler.LightsOffIgnition();
            }
        }

        private void TurnOffLights()
        {
            _automaticInflationHandler.LightsOffIgnition();
        }
        #endregion
       

        private void ResetSpeedandBurstLeds()
        {
            // Stops every coroutine on this component, including a running pressure blink, before
            // forcing both warning LEDs off.
            StopAllCoroutines();
            isSpeedLedOn = false;
            isSpeedLedOnBurst = false;
            isBurstLedOn = false;
            inflationSpeed = -1;
            inflationBurst = -1;
            _automaticInflationHandler.SpeedLedOn(false);
            _automaticInflationHandler.BurstLedOn(false);
        }

        private void OnInflationOn(float _onValue)
        {
            if (_onValue == 1)
            {
                // SetBurstLedState runs here so a burst value already cached is shown again. If
                // the cached value is neither 1 nor 2, the coroutine exits at once and turns the
                // burst LED off.
                _automaticInflationHandler.SetInitialValues();
                SetBurstLedState();
            }
            else if (_onValue == 0)
            {
                ResetSpeedandBurstLeds();
                _automaticInflationHandler.LightsOffIgnition();
            }
        }

        private void OnPressureRatio(float _pressureID)
        {
            // Repeats of the current pressure index are ignored, so the selection blink plays once
            // per change.
            if (currentPressure == _pressureID)
            {
                return;
            }
            _automaticInflationHandler.AllPressuresOff();
            _automaticInflationHandler.ChangePressure(_pressureID);
            currentPressure = _pressureID;
            StartCoroutine(SelectPressure());
        }

        private void OnInflationLoad(float _loadValue)
        {
            _automaticInflationHandler.ChangeInflationLoad((_loadValue == 1) ? true : false);
        }

        private void OnStandBy(float _standByValue)
        {
            _automaticInflationHandler.ChangeStandBy((_standByValue == 1) ? true : false);
        }

        private void OnInflationSpeed()
        {
            if(isSpeedLedOn)
                return;
            
            StartCoroutine(SpeedLedWarningOn());
        }

        private void OnInflationBurst()
        {
            SetBurstLedState();
        }

        private void SetBurstLedState()
        {
            if (isBurstLedOn)
                return;

            StartCoroutine(BurstLedWarningOn());
        }

        private void CheckValues()
        {
            // No telemetry is read while IsEngineRunning is false, so values cached before the
            // engine stopped stay as they were.
            if (!IsEngineRunning)
                return;
            

            float _onValue;
            if (_telemetryService.TryGetValue(TelemetryId.InflationOn, out _onValue))
            {
                if (onValue != _onValue)
                {
                    onValue = _onValue;
                    OnInflationOn(_onValue);
                }
            }

            if (onValue == 0)
                return;

            // Each road-type flag at 1 selects a pressure index, in this order: road 0, trail 1,
            // sand 2, critic 3.
            float _road;
            if (_telemetryService.TryGetValue(TelemetryId.InflationRoad, out _road))
            {
                if (_road == 1)
                {
                    OnPressureRatio(0);
                }
            }

            float _trail;
            if (_telemetryService.TryGetValue(TelemetryId.InflationTrail, out _trail))
            {
                if (_trail == 1)
                {
                    OnPressureRatio(1);
                }
            }

            float _sand;
            if (_telemetryService.TryGetValue(TelemetryId.InflationSand, out _sand))
            {
                if (_sand == 1)
                {
                    OnPressureRatio(2);
                }
            }

            float _critic;
            if (_telemetryService.TryGetValue(TelemetryId.InflationCritic, out _critic))
            {
                if (_critic == 1)
                {
                    OnPressureRatio(3);
                }
            }

            float _inflationLoad;
            if (_telemetryService.TryGetValue(TelemetryId.InflationLoad, out _inflationLoad))
            {
                if (loadValue != _inflationLoad)
                {
                    loadValue = _inflationLoad;
                    OnInflationLoad(_inflationLoad);
                }
            }

            float _standByValue;
            if (_telemetryService.TryGetValue(TelemetryId.InflationStandBy, out _standByValue))
            {
                if (standByValue != _standByValue)
                {
                    standByValue = _standByValue;
                    OnStandBy(_standByValue);
                }
            }

            float _speed;
            if (_telemetryService.TryGetValue(TelemetryId.InflationSpeed, out _speed))
            {
                // Speed and burst are truncated to int before comparing, so a reading of 1.7 is
                // handled as 1.
                var _tempSpeed = (int) _speed;
                if (inflationSpeed != _tempSpeed)
                {
                    inflationSpeed = _tempSpeed;
                    OnInflationSpeed();
                }
            }

            float _burst;
            if (_telemetryService.TryGetValue(TelemetryId.InflationBurst, out _burst))
            {
                var _tempBurst = (int) _burst;
                if (inflationBurst != _tempBurst)
                {
                    inflationBurst = _tempBurst;
                    OnInflationBurst();
                }
            }
        }

        private IEnumerator SelectPressure()
        {
            pressureCount = 0;
            // Four cycles of 0.2 s on and 0.2 s off take 1.6 s, after which the selected light is
            // left on.
            while (pressureCount < 4)
            {
                _automaticInflationHandler.PressureSelectedOn();
                yield return new WaitForSeconds(0.2f);
                _automaticInflationHandler.PressureSelectedOff();
                yield return new WaitForSeconds(0.2f);
                pressureCount = pressureCount + 1;
            }

            _automaticInflationHandler.PressureSelectedOn();
        }

        private IEnumerator SpeedLedWarningOn()
        {
            isSpeedLedOn = true;
            // Reads inflationSpeed again on each pass. A value of 1 blinks the LED 0.2 s on and
            // 0.2 s off, 2 holds it on and rechecks every frame, and any other value ends the loop
            // and turns the LED off. Example: a change from 1 to 2 switches from blinking to
            // steady within the same coroutine.
            while (inflationSpeed == 1 || inflationSpeed == 2)
            {
                if (inflationSpeed == 1)
                {
                    _automaticInflationHandler.SpeedLedOn(true);
                    yield return new WaitForSeconds(0.2f);
                    _automaticInflationHandler.SpeedLedOn(false);
                    yield return new WaitForSeconds(0.2f);
                }
                else if (inflationSpeed == 2)
                {
                    _automaticInflationHandler.SpeedLedOn(true);
                    yield return null;
                }
            }

            isSpeedLedOn = false;
            _automaticInflationHandler.SpeedLedOn(false);
        }

        private IEnumerator BurstLedWarningOn()
        {
            isBurstLedOn = true;
            // Burst 1 blinks 1 s on and 3 s off. Burst 2 holds the LED on and starts a single
            // blowout blink of the speed LED, guarded by isSpeedLedOnBurst.
            while (inflationBurst == 1 || inflationBurst == 2)
            {
                if (inflationBurst == 1)
                {
                    _automaticInflationHandler.BurstLedOn(true);
                    yield return new WaitForSeconds(1f);
                    _automaticInflationHandler.BurstLedOn(false);
                    yield return new WaitForSeconds(3f);
                }
                else if (inflationBurst == 2)
                {
                    _automaticInflationHandler.BurstLedOn(true);
                    if (!isSpeedLedOnBurst)
                        StartCoroutine(SpeedLedWarningOnBlowout());
                    yield return null;
                }
            }

            isBurstLedOn = false;
            _automaticInflationHandler.BurstLedOn(false);
        }


        private IEnumerator SpeedLedWarningOnBlowout()
        {
            isSpeedLedOnBurst = true;
            // While this and SpeedLedWarningOn both run, they write to the same speed LED.
            while (inflationBurst == 2)
            {
                _automaticInflationHandler.SpeedLedOn(true);
                yield return new WaitForSeconds(1f);
                _automaticInflationHandler.SpeedLedOn(false);
                yield return new WaitForSeconds(3f);
            }

            isSpeedLedOnBurst = false;
            _automaticInflationHandler.SpeedLedOn(false);
        }

        protected override void Update()
        {
            // Skips everything until InitializeComponent has built the handler that CheckValues
            // calls.
            if (!Initialized)
                return;

            base.Update();

            CheckValues();
        }
    }
}
