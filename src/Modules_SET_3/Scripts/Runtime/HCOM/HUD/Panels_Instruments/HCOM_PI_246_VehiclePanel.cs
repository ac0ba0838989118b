/*
 * Drives the vehicle status panel: the warning and mode indicator images and a clock text.
 * InitDict registers images under telemetry ids for the base handler. DisplayIndicators and
 * ForceDisplayIndicators set the images' visibility in bulk. Each frame, CheckValues reads Key1On
 * first and uses it to gate the lock, breakdown and hare indicators, which then go through
 * ApplyOnPanel. The clock converts a fractional hour value into "HH:MM" text.
 */
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Zenject;
using TMPro;
using System;
using System.Globalization;

namespace TellaDor.HUD
{
    public class HCOM_PI_246_VehiclePanel : GenericPanelHandlerPI
    {
        #region Fields

        private HDES_PI_246_VehiclePanel _descriptor;
        /// <summary>
        /// The key state is -1 until the first Key1On reading. No gated indicator counts as on
        /// until this becomes 1.
        /// </summary>
        private float _key1On = -1;
        private float _hareMod = -1;
        private float timeValue = -1;
        /// <summary>
        /// These hold 0/1 flags after key gating, not raw telemetry.
        /// </summary>
        private float inputsBlocked = 0;
        /// <summary>
        /// These are scratch fields reused by the clock formatting, so no locals are allocated.
        /// </summary>
        private string str;
        private string[] auxArr;
        private string hourStr;
        private string minStr;
        private float min;
        private float breakdown = 0;

        #endregion Fields

        #region Methods

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_PI_246_VehiclePanel)descriptor;

            base.InitializeComponent(screen, descriptor);


            Initialized = true;
        }

        /// <summary>
        /// Both hydraulicLockImage and lockImage are registered under InputsBlocked, so one
        /// telemetry id maps to two images.
        /// </summary>
        protected override void InitDict()
        {
            if (_descriptor.hydraulicLockImage != null)
            {
                AddSprite(TelemetryId.InputsBlocked, _descriptor.hydraulicLockImage);
            }

            if (_descriptor.hareImage != null)
            {
                AddSprite(TelemetryId.RabbitTurtle, _descriptor.hareImage);
            }

            if (_descriptor.lockImage != null)
            {
                AddSprite(TelemetryId.InputsBlocked, _descriptor.lockImage);
            }

            if (_descriptor.alarmImage != null)
            {
                AddSprite(TelemetryId.IsBrokenDown, _descriptor.alarmImage);
            }
        }

        /// <summary>
        /// Indicators with no telemetry link are forced off here, and oneImage is forced on. Lock,
        /// hare and alarm take the GetValue&lt;bool&gt; result for their telemetry id, with state
        /// passed as the second argument.
        /// </summary>
        protected override void DisplayIndicators(bool state)
        {
            if (_descriptor.enginePreheatingImage != null)
            {
                SetActive(_descriptor.enginePreheatingImage, false); //setting preheating turned off
            }

            if (_descriptor.shovelStaticImage != null)
            {
                SetActive(_descriptor.shovelStaticImage, false);
            }

            if (_descriptor.airImage != null)
            {
                SetActive(_descriptor.airImage, false);
            }

            if (_descriptor.hydrLockCaseImage != null)
            {
                SetActive(_descriptor.hydrLockCaseImage, false);
            }

            if (_descriptor.recycleImage != null)
            {
                SetActive(_descriptor.recycleImage, false);
            }

            if (_descriptor.circleImage != null)
            {
                SetActive(_descriptor.circleImage, false);
            }

            if (_descriptor.shovelMovementImage != null)
            {
                SetActive(_descriptor.shovelMovementImage, false);
            }

            if (_descriptor.hydraulicLockImage != null)
            {
                SetActive(_descriptor.hydraulicLockImage, GetValue<bool>(TelemetryId.InputsBlocked, state));
            }

            if (_descriptor.hareImage != null)
            {
                SetActive(_descriptor.hareImage, GetValue<bool>(TelemetryId.RabbitTurtle, state));
            }

            if (_descriptor.tortoiseImage != null)
            {
                SetActive(_descriptor.tortoiseImage, false);
            }

            if (_descriptor.oneImage != null)
            {
                SetActive(_descriptor.oneImage, true);
            }

            if (_descriptor.lockImage != null)
            {
                SetActive(_descriptor.lockImage, GetValue<bool>(TelemetryId.InputsBlocked, state));
            }

            if (_descriptor.alarmImage != null)
            {
                SetActive(_descriptor.alarmImage, GetValue<bool>(TelemetryId.IsBrokenDown, state));
            }
        }

        /// <summary>
        /// Sets every indicator to the same state, ignoring telemetry.
        /// </summary>
        protected override void ForceDisplayIndicators(bool state)
        {
            if (_descriptor.enginePreheatingImage != null)
            {
                SetActive(_descriptor.enginePreheatingImage, state);
            }

            if (_descriptor.shovelStaticImage != null)
            {
                SetActive(_descriptor.shovelStaticImage, state);
            }

            if (_descriptor.airImage != null)
            {
                SetActive(_descriptor.airImage, state);
            }

            if (_descriptor.hydrLockCaseImage != null)
            {
                SetActive(_descriptor.hydrLockCaseImage, state);
            }

            if (_descriptor.recycleImage != null)
            {
                SetActive(_descriptor.recycleImage, state);
            }

            if (_descriptor.circleImage != null)
            {
                SetActive(_descriptor.circleImage, state);
            }

            if (_descriptor.shovelMovementImage != null)
            {
                SetActive(_descriptor.shovelMovementImage, state);
            }

            if (_descriptor.hydraulicLockImage != null)
            {
                SetActive(_descriptor.hydraulicLockImage, state);
            }

            if (_descriptor.hareImage != null)
            {
                SetActive(_descriptor.hareImage, state);
            }

            if (_descriptor.tortoiseImage != null)
            {
                SetActive(_descriptor.tortoiseImage, state);
            }

            if (_descriptor.oneImage != null)
            {
                SetActive(_descriptor.oneImage, state);
            }

            if (_descriptor.lockImage != null)
            {
                SetActive(_descriptor.lockImage, state);
            }

            if (_descriptor.alarmImage != null)
            {
                SetActive(_descriptor.alarmImage, state);
            }
        }

        protected override void Update()
        {
            // base.Update runs before CheckValues. This method is not gated by Initialized.
            base.Update();
            CheckValues();
        }

        private void CheckValues()
        {

            var value = -1f;

            // Key1On is read first so that every later check in the same frame uses the current
            // key state.
            if (_telemetryService.TryGetValue(TelemetryId.Key1On, out value) && value != _key1On)
            {
                _key1On = value;
            }

            // The flag is 1 only when both the telemetry value and the key are 1. For example,
            // InputsBlocked=1 with the key off gives 0. ApplyOnPanel is called only when this
            // gated result changes.
            if (ObjectUtil.IsNotNull(_descriptor.hydraulicLockImage) && _telemetryService.TryGetValue(TelemetryId.InputsBlocked, out value) && (value == 1 && _key1On == 1 ? 1 : 0) != inputsBlocked)
            {
                inputsBlocked = value == 1 && _key1On == 1 ? 1 : 0;

                ApplyOnPanel(TelemetryId.InputsBlocked, inputsBlocked);
            }

            // This has no change check, so it reapplies every frame while the key is on and no
            // initial animation is running. The tortoise is shown as the inverse of the hare
            // value.
            if (ObjectUtil.IsNotNull(_descriptor.hareImage) && ObjectUtil.IsNotNull(_descriptor.tortoiseImage) && _telemetryService.TryGetValue(TelemetryId.RabbitTurtle, out value) && _key1On == 1 && !IsInitialAnimation)
            {
                _hareMod = value;

                ApplyOnPanel(TelemetryId.RabbitTurtle, _hareMod);

                SetActive(_descriptor.tortoiseImage, value == 1 ? false : true);
            }

            // This shares the inputsBlocked field with the hydraulicLockImage block. Whichever
            // block sees the change first records it, and the other then finds no difference.
            if (ObjectUtil.IsNotNull(_descriptor.lockImage) && _telemetryService.TryGetValue(TelemetryId.InputsBlocked, out value) && (value == 1 && _key1On == 1 ? 1 : 0) != inputsBlocked)
            {
                inputsBlocked = value == 1 && _key1On == 1 ? 1 : 0;

                ApplyOnPanel(TelemetryId.InputsBlocked, inputsBlocked);
            }

            if (ObjectUtil.IsNotNull(_descriptor.alarmImage) && _telemetryService.TryGetValue(TelemetryId.IsBrokenDown, out value) && (value == 1 && _key1On == 1 ? 1 : 0) != breakdown)
            {
                breakdown = value == 1 && _key1On == 1 ? 1 : 0;

                ApplyOnPanel(TelemetryId.IsBrokenDown, breakdown);
            }

            // The clock is rebuilt only when the hour value changes. A value of 0 skips the
            // rebuild and is handled below.
            if (ObjectUtil.IsNotNull(_descriptor.hourText) && _telemetryService.TryGetValue(TelemetryId.CurrentDaytimeHour, out value) && _descriptor.hourText != null)
            {
                if (timeValue != value)
                {
                    timeValue = value;
                    if (value != 0)
                    {
                        str = value.ToString(CultureInfo.InvariantCulture);
                        // The invariant culture guarantees a '.' decimal separator, so the split
                        // yields whole hours and the fraction digits.
                        auxArr = str.Split(new char[] { '.' });
                        hourStr = auxArr[0];
                        // Single-digit hours are zero-padded: 9.25 gives "09".
                        if (value < 10)
                        {
                            hourStr = "0" + hourStr;
                        }
                        if (auxArr.Length > 1)
                        {
                            minStr = "0." + auxArr[1];
                            // The fraction of an hour becomes minutes: 14.5 gives "0.5" × 60 = 30,
                            // so "14:30".
                            min = float.Parse(minStr, CultureInfo.InvariantCulture) * 60f;
                        }
                        else
                        {
                            min = 0f;
                        }

                        // Minutes below 10 get a leading zero: 8.05 gives 3 minutes, so "08:03".
                        if (min < 10)
                        {
                            _descriptor.hourText.text = hourStr + ":0" + Mathf.RoundToInt(min).ToString();
                        }
                        else
                        {
                            _descriptor.hourText.text = hourStr + ":" + Mathf.RoundToInt(min).ToString();
                        }
                    }
                }
                // This runs every frame while the hour is 0, forcing "00:00".
                if (value == 0)
                {
                    _descriptor.hourText.text = "00:00";
                }
            }
        }

        #endregion Methods
    }
}
