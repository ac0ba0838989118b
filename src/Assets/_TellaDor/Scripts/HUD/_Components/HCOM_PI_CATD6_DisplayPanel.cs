/*
 * Runs a tractor status display that shows gear, speed, pitch and roll while the ignition key is
 * on, and blanks it when the key is off. Initialized is set at once if the vehicle service is
 * ready, otherwise on its OnServiceReady event, and the current key state is applied straight away
 * through CheckInitialValues. OnMachIgnitionKey repeats the same show-or-reset choice on each key
 * change. Update refreshes the readings through CheckValues only while KeyState is exactly 1.
 */
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using VehicleDynamics;
using TMPro;
using UnityEngine;
using Zenject;

namespace TellaDor.HUD {
    public class HCOM_PI_CATD6_DisplayPanel : GenericPanelHandlerPI {
        private HDES_PI_CATD6_DisplayPanel _descriptor;
        [Inject]
        private IVehicleService _vehicleService;
        /// <summary>
        /// Cached readings start at -5 so the first telemetry value counts as a change.
        /// </summary>
        private float autoGearValue = -5;
        private float decimalGearValue = -5;
        private float pitchValue = -5;
        private float rollValue = -5;
        private float velocityValue = 0;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor) {
            _descriptor = (HDES_PI_CATD6_DisplayPanel) descriptor;
            base.InitializeComponent(screen, descriptor);
            if (_vehicleService.IsServiceReady) {
                Initialized = true;
            } else {
                _vehicleService.OnServiceReady += VehicleServiceOnServiceReady;
            }
            CheckInitialValues();
        }

        /// <summary>
        /// A KeyState of 1 or more shows the images, the unit label and the fixed work-hours text.
        /// A state of 0 clears everything, and a negative state leaves the display untouched.
        /// </summary>
        private void CheckInitialValues() {
            if (KeyState >= 1) {
                SetActive(_descriptor.gearImage, true);
                SetActive(_descriptor.hourglassImage, true);
                SetActive(_descriptor.pitchImage, true);
                SetActive(_descriptor.rollImage, true);
                _descriptor.kphText.text = "kph";
                if (_descriptor.fakeWorkHoursText != null) {
                    _descriptor.fakeWorkHoursText.text = "1508.2";
                }
            }
            else if (KeyState == 0) {
                ResetValues();
            }
        }

        private void VehicleServiceOnServiceReady(IService service) {
            Initialized = true;
        }

        /// <summary>
        /// Stores the new state first so that Update's KeyState check uses it.
        /// </summary>
        protected override void OnMachIgnitionKey(int keyState) {
            KeyState = keyState;
            if (KeyState >= 1) {
                SetActive(_descriptor.gearImage, true);
                SetActive(_descriptor.hourglassImage, true);
                SetActive(_descriptor.pitchImage, true);
                SetActive(_descriptor.rollImage, true);
                if (_descriptor.fakeWorkHoursText != null) {
                    _descriptor.fakeWorkHoursText.text = "1508.2";
                }
                _descriptor.kphText.text = "kph";
            }
            else if (KeyState == 0) {
                ResetValues();
            }
        }

        protected override void Update() {
            base.Update();
            // Values refresh only at key state 1; at higher states the images stay shown but the
            // readings stop updating.
            if (KeyState == 1) {
                CheckValues();
            }
        }

        /// <summary>
        /// Only the velocity and work-hours texts are null-checked; the other texts and images must
        /// be assigned in the descriptor.
        /// </summary>
        private void ResetValues() {
            _descriptor.parkingGearText.text = "";
            _descriptor.rearGearText.text = "";
            _descriptor.frontGearText.text = "";
            _descriptor.pitchText.text = "";
            _descriptor.rollText.text = "";
            _descriptor.kphText.text = "";
            if (_descriptor.velocityText != null) {
                _descriptor.velocityText.text = "";
            }
            if (_descriptor.fakeWorkHoursText != null) {
                _descriptor.fakeWorkHoursText.text = "";
            }
            SetActive(_descriptor.gearImage, false);
            SetActive(_descriptor.hourglassImage, false);
            SetActive(_descriptor.pitchImage, false);
            SetActive(_descriptor.rollImage, false);
        }

        private void CheckValues() {
            if (_telemetryService.TryGetValue(TelemetryId.AutomaticMode, out var value)
                && _descriptor.frontGearText.IsNotNull()
                && _descriptor.rearGearText.IsNotNull()
                && _descriptor.parkingGearText.IsNotNull()
                && _telemetryService.TryGetValue(TelemetryId.XEGear, out var value2)) {
                // Redraws when either the mode or the XEGear reading changes, since the shown text
                // combines both.
                if ((!autoGearValue.Equals(value)) || (!decimalGearValue.Equals(value2))) {
                    autoGearValue = value;
                    decimalGearValue = value2;
                    // Mode 1 shows "P". Modes 2 and 4 show XEGear with one decimal plus a
                    // direction letter, so 2.5 becomes "2.5R" or "2.5F". Mode 3 blanks all three
                    // texts, and other values are cached without changing them.
                    switch (autoGearValue) {
                        case 1:
                            _descriptor.parkingGearText.text = "P";
                            _descriptor.rearGearText.text = "";
                            _descriptor.frontGearText.text = "";
                            break;
                        case 2:
                            _descriptor.parkingGearText.text = "";
                            _descriptor.rearGearText.text = decimalGearValue.ToString("F1") + "R";
                            _descriptor.frontGearText.text = "";
                            break;
                        case 3:
                            _descriptor.parkingGearText.text = "";
                            _descriptor.rearGearText.text = "";
                            _descriptor.frontGearText.text = "";
                            break;
                        case 4:
                            _descriptor.parkingGearText.text = "";
                            _descriptor.rearGearText.text = "";
                            _descriptor.frontGearText.text = decimalGearValue.ToString("F1") + "F";
                            break;
                    }
                }
            }
            // Speed is rewritten every frame without a change check and rounded to whole units,
            // with an exact zero written as "0".
            if (_telemetryService.TryGetValue(TelemetryId.Velocity, out var vel) && _descriptor.velocityText.IsNotNull()) {
                velocityValue = vel;
                if (velocityValue == 0) {
                    _descriptor.velocityText.text = "0";
                } else {
                    _descriptor.velocityText.text = velocityValue.ToString("F0");
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.Pitching, out var pit)
                && _descriptor.pitchText.IsNotNull()) {
                if (!pitchValue.Equals(pit)) {
                    pitchValue = pit;
                    // One decimal plus a percent sign: 3.14 shows as "3.1%".
                    _descriptor.pitchText.text = pitchValue.ToString("F1") + "%";
                }
            }
            if (_telemetryService.TryGetValue(TelemetryId.Rolling, out var roll)
                && _descriptor.rollText.IsNotNull()) {
                if (!rollValue.Equals(roll)) {
                    rollValue = roll;
                    _descriptor.rollText.text = rollValue.ToString("F1") + "%";
                }
            }
        }
    }
}
