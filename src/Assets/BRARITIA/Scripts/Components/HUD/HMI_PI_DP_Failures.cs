/*
 * Drives a failure-warning panel from data bus events: breakdown records, engine-running and
 * ignition-key changes, and battery, low oil pressure and dump position changes. Battery and oil
 * pressure images go through the base sprite dictionary. Engine failure and overheating come from
 * breakdown records kept in flags, and the tipper image shows when the dump position is at least
 * 0.05. Moving the key out of state -1 starts a two-second lamp test that lights every indicator
 * and then redraws the real states, and moving it back to -1 blanks them. While any failure is
 * active, the Caution coroutine blinks the caution image every 0.3 s until _Caution is cleared.
 */
using TellaDor.Services;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics;
using Breakdown = VehicleDynamics.Breakdown.Breakdown;
using Id = VehicleDynamics.Breakdown.Id;


namespace TellaDor.HUD
{
    public class DPFailuresHandler : GenericPanelHandler
    {
        /// <summary>
        /// Last ignition key value, with -1 taken as key out. It starts at -1 so that the first
        /// value other than -1 starts the lamp test.
        /// </summary>
        int _keyState = -1;

        HDES_DP_Failures _descFailures;

        bool _isEngineRunning;

        bool _isEngineFailure;

        bool _isTransmissionFailure;

        bool _isTransmissionOilFilterFailure;

        bool _isWaterOverheating;

        bool _isAirPressureWarning;

        /// <summary>
        /// Loop flag of the Caution coroutine. It is set true when blinking starts, and clearing it
        /// ends the loop at its next 0.3 s tick, which then turns the caution image off.
        /// </summary>
        bool _Caution;

        /// <summary>
        /// Reads the descriptor from the same GameObject rather than casting the descriptor
        /// argument, and does so before the base initialization runs.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descFailures = GetComponent<HDES_DP_Failures>();

            base.InitializeComponent(screen, descriptor);
        }

        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            // Breakdown uses the write subscription while every other key uses the change
            // subscription.
            databus.SubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
            databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
            databus.SubscribeOnChangeValue(DataBusKey.BatteryFailure, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.LowMotorOilPressure, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.DumpPosition, ApplyOnPanel);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            databus.UnsubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
            databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
            databus.UnsubscribeOnChangeValue(DataBusKey.BatteryFailure, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.LowMotorOilPressure, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.DumpPosition, ApplyOnPanel);
        }

        /// <summary>
        /// Starts from engine stopped with every indicator and the caution image hidden, until the
        /// ignition key or bus data says otherwise.
        /// </summary>
        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            IsEngineRunning(new DataBusObject(DataBusKey.EngineRunning, false));
            ForceDisplayIndicators(false);
        }

        /// <summary>
        /// Only battery and oil pressure are put in the sprite dictionary. The base ApplyOnPanel
        /// call below therefore acts on just those two keys, and dump position is handled on its
        /// own.
        /// </summary>
        protected override void InitDict()
        {
            base.InitDict();

            AddSprite(DataBusKey.LowMotorOilPressure, _descFailures.EngineOilPressureWarning);
            AddSprite(DataBusKey.BatteryFailure, _descFailures.Battery);
        }

        protected override void ApplyOnPanel(DataBusObject dataBusObject)
        {
            // Values are shown only while the engine runs, or while the key is in state 0 with the
            // engine stopped. For example, key 0 with the engine off applies the value, but key 1
            // with the engine off takes the else branch and hides that key's images.
            if (_isEngineRunning || (_keyState == 0 && !_isEngineRunning))
            {

                if (dataBusObject.Id == DataBusKey.DumpPosition)
                {
                    // Dump position has no sprite entry, so its image is set directly from the
                    // 0.05 threshold.
                    SetActive(_descFailures.TipperPositionFailure, DumpPosition(dataBusObject));
                }

                if (sprites.ContainsKey(dataBusObject.Id)) base.ApplyOnPanel(dataBusObject);

                // Blinking is started only when it is not already running, so repeated bus events
                // do not start more loops. When no failure is left, clearing the flag lets the
                // running loop end.
                if (!IsAnyFailure())
                    _Caution = false;
                else if (!_Caution)
                    StartCoroutine("Caution");
            }
            else if (sprites.ContainsKey(dataBusObject.Id))
            {
                // Outside the allowed key and engine states, the images for this key are hidden.
                // Dump position has no entry here, so its image is left as it was.
                foreach (Image item in sprites[dataBusObject.Id])
                {
                    SetActive(item, false);
                }
            }

        }

        /// <summary>
        /// The value is cast to float. For example, 0.04 gives false and 0.05 gives true.
        /// </summary>
        bool DumpPosition(DataBusObject dataBusObject) => (float)dataBusObject.Value >= 0.05f;
        /// <summary>
        /// Only moves across -1 matter. Going from -1 to 0 starts the lamp test, going from 0 to 1
        /// only stores the value, and going from 1 to -1 blanks the indicators and stops a pending
        /// test.
        /// </summary>
        void IndicatorsAnimation(DataBusObject dataBusObject)
        {
            if (_keyState == -1)
            {
                _keyState = (int)dataBusObject.Value;
                if (_keyState != -1)
                    StartCoroutine("InitialAnimation", 2f);
            }
            else if (_keyState != -1)
            {
                _keyState = (int)dataBusObject.Value;
                if (_keyState == -1)
                {
                    ForceDisplayIndicators(false);
                    // Stopping the test here keeps its delayed DisplayIndicators call from
                    // lighting indicators again after the key is removed.
                    StopCoroutine("InitialAnimation");
                }
            }
        }

        /// <summary>
        /// Lamp test: every indicator is on for the given number of seconds, and then each is
        /// redrawn from its current state.
        /// </summary>
        IEnumerator InitialAnimation(float seconds)
        {
            ForceDisplayIndicators(true);
            yield return new WaitForSeconds(seconds);
            DisplayIndicators(false);
        }

        /// <summary>
        /// Sets each image from its own source: the stored flags for breakdown-driven items,
        /// GetValue with state as the second argument for the battery and oil pressure keys, and
        /// the bus dump position run through the same 0.05 threshold.
        /// </summary>
        void DisplayIndicators(bool state)
        {
            SetActive(_descFailures.TransmissionFailure, _isTransmissionFailure);
            SetActive(_descFailures.Battery, this.GetValue(DataBusKey.BatteryFailure, state));
            SetActive(_descFailures.EngineFailure, _isEngineFailure);
            SetActive(_descFailures.TransmissionOilFilterFailure, _isTransmissionOilFilterFailure);
            SetActive(_descFailures.EngineOilPressureWarning, this.GetValue(DataBusKey.LowMotorOilPressure, state));
            SetActive(_descFailures.TipperPositionFailure, DumpPosition(new DataBusObject(DataBusKey.DumpPosition, this.GetValue(DataBusKey.DumpPosition, 0f))));
            SetActive(_descFailures.AirPressureWarning, _isAirPressureWarning);
            SetActive(_descFailures.WaterOverheating, _isWaterOverheating);
            if (IsAnyFailure())
                StartCoroutine("Caution");
            else
            {
                _Caution = false;
                SetActive(_descFailures.Caution, state); //Forces caution to turn off
            }
        }

        /// <summary>
        /// Sets every indicator and the caution image to the same state. Clearing _Caution makes a
        /// running blink loop exit at its next tick, and that exit then switches the caution image
        /// off.
        /// </summary>
        void ForceDisplayIndicators(bool state)
        {
            SetActive(_descFailures.TransmissionFailure, state);
            SetActive(_descFailures.Battery, state);
            SetActive(_descFailures.EngineFailure, state);
            SetActive(_descFailures.TransmissionOilFilterFailure, state);
            SetActive(_descFailures.EngineOilPressureWarning, state);
            SetActive(_descFailures.TipperPositionFailure, state);
            SetActive(_descFailures.AirPressureWarning, state);
            SetActive(_descFailures.WaterOverheating, state);
            _Caution = false;
            SetActive(_descFailures.Caution, state);
        }
        void IsEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool)dataBusObject.Value;
        }

        /// <summary>
        /// Values that are not a Breakdown are ignored. Only the EngineFailure and Overheating ids
        /// change flags and images, but any breakdown record still re-evaluates the caution blink.
        /// </summary>
        private void OnVehicleBreakdown(DataBusObject dataBusObject)
        {

            if (dataBusObject.Value is Breakdown)
            {
                bool isBroken = ((Breakdown)dataBusObject.Value).IsBrokenDown;

                if (((Breakdown)dataBusObject.Value).Id == Id.EngineFailure)
                {
                    _isEngineFailure = isBroken;
                    SetActive(_descFailures.EngineFailure, isBroken);
                }

                if (((Breakdown)dataBusObject.Value).Id == Id.Overheating)
                {
                    _isWaterOverheating = isBroken;
                    SetActive(_descFailures.WaterOverheating, isBroken);
                }

                if (IsAnyFailure())
                    StartCoroutine("Caution");
                else
                    _Caution = false;
            }
        }

        /// <summary>
        /// True only when the key can be read from the bus and its value is true, so a key that was
        /// never written counts as no failure.
        /// </summary>
        bool TryRead(DataBusKey id)
        {
            return databus.TryRead(id, out DataBusObject dataBusObject) && (bool)dataBusObject.Value;            
        }

        /// <summary>
        /// Combines the stored flags with live bus reads of battery and oil pressure, so those two
        /// bus keys are never cached here.
        /// </summary>
        bool IsAnyFailure()
        {
            return _isTransmissionFailure || TryRead(DataBusKey.BatteryFailure) || _isEngineFailure || _isTransmissionOilFilterFailure || TryRead(DataBusKey.LowMotorOilPressure) || _isAirPressureWarning || _isWaterOverheating;
        }

        /// <summary>
        /// Starts with the image off, then alternates it every 0.3 s: on at 0 s, off at 0.3 s, on
        /// at 0.6 s, and so on, for as long as _Caution stays true.
        /// </summary>
        IEnumerator Caution()
        {
            bool lastStatus = false;
            SetActive(_descFailures.Caution, false);
            _Caution = true;
            while (_Caution)
            {
                lastStatus = !lastStatus;
                SetActive(_descFailures.Caution, lastStatus);
                yield return new WaitForSeconds(0.3f);
            }
            SetActive(_descFailures.Caution, false);
        }

        /// <summary>
        /// Stops the blink loop by the name it was started with.
        /// </summary>
        void OnDestroy()
        {
            StopCoroutine("Caution");
        }
    }
}
