/*
 * Mirrors air-conditioning telemetry onto a panel each frame. Four lever values go straight into
 * four UI sliders, the air switch shows or hides the button image registered in InitDict, and the
 * fan speed turns a wheel image to one of four angles. Each reading is cached, and the panel is
 * touched only when a new reading differs from the cached one.
 */
using TellaDor.Services.Telemetry;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HCOM_PI_LMVAirConditioning : GenericPanelHandlerPI
    {
        private HDES_PI_LMVAirConditioning _descriptor;


        /// <summary>
        /// All cached readings start at 0, so a first reading of 0 counts as unchanged and nothing
        /// is written for it, including the fan wheel angle.
        /// </summary>
        private float slider1Value;
        private float slider2Value;
        private float slider3Value;
        private float slider4Value;
        private float airSwitchValue;
        private float fanSpeedValue;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_PI_LMVAirConditioning) descriptor;
            base.InitializeComponent(screen, descriptor);
            Initialized = true;
        }

        #region GPH

        protected override void InitDict()
        {
            // Uses the Unity object bool conversion, so a missing or destroyed image is not
            // registered and ApplyOnPanel then finds no entry for AirSwitch.
            if(_descriptor.greenButtonON)
            {
                AddSprite(TelemetryId.AirSwitch, _descriptor.greenButtonON); 
            }
        }

        #endregion

        protected override void Update()
        {
            base.Update();
            CheckValues();
        }

        protected override void OnEngineRunning(bool isEngineRunning)
        {
            IsEngineRunning = isEngineRunning;
        }

        protected override void OnIgnitionKey(int keyState)
        {
            KeyState = keyState;
        }

        #region APPLY

        /// <summary>
        /// Converts the value to a bool through ParseDataToT and applies it to every image stored
        /// under the id. Ids with no entry are ignored.
        /// </summary>
        protected override void ApplyOnPanel(TelemetryId id, float value)
        {
            var state = (bool) ParseDataToT(value, typeof(bool));

            if (!sprites.ContainsKey(id))
            {
                return;
            }

            foreach (var img in sprites[id])
            {
                SetActive(img, state);
            }
        }

        #endregion

        #region CHECK

        private void CheckValues()
        {
            float value;

            if (_telemetryService.TryGetValue(TelemetryId.AirLever1, out value))
            {
                if (value != slider1Value)
                {
                    slider1Value = value;
                    // The raw telemetry value is assigned as it is, and Unity clamps it to the
                    // slider's own min and max.
                    _descriptor.slider01.value = slider1Value;
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.AirLever2, out value))
            {
                if (value != slider2Value)
                {
                    slider2Value = value;
                    _descriptor.slider02.value = slider2Value;
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.AirLever3, out value))
            {
                if (value != slider3Value)
                {
                    slider3Value = value;
                    _descriptor.slider03.value = slider3Value;
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.AirLever4, out value))
            {
                if (value != slider4Value)
                {
                    slider4Value = value;
                    _descriptor.slider04.value = slider4Value;
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.AirSwitch, out value))
            {
                if (value != airSwitchValue)
                {
                    airSwitchValue = value;
                    ApplyOnPanel(TelemetryId.AirSwitch, airSwitchValue);
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.FanSpeed, out value))
            {
                if (value != fanSpeedValue)
                {
                    // Only readings of exactly 0, 1, 10 and 11 have an angle, stepping from 68
                    // down to -65 degrees on z. Any other reading leaves the wheel where it was
                    // but is still cached, so it is not rechecked until the value changes.
                    switch (value)
                    {
                        case 0:
                            _descriptor.airSpeedWheel.rectTransform.eulerAngles = new Vector3(0f, 0f, 68f);
                            break;
                        case 1:
                            _descriptor.airSpeedWheel.rectTransform.eulerAngles = new Vector3(0f, 0f, 24f);
                            break;
                        case 10:
                            _descriptor.airSpeedWheel.rectTransform.eulerAngles = new Vector3(0f, 0f, -18f);
                            break;
                        case 11:
                            _descriptor.airSpeedWheel.rectTransform.eulerAngles = new Vector3(0f, 0f, -65f);
                            break;
                    }
                    
                    fanSpeedValue = value;
                }
            }
        }
        #endregion
    }
}
