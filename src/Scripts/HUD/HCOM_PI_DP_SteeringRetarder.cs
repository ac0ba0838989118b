/*
 * Each frame, polls steering position, manual retarder and auto-retarder mode from telemetry. It
 * updates the steering image, texts and slider only when a reading differs from its cached field,
 * which starts at 0.
 */
using UnityEngine;
using TellaDor.Services.Telemetry;

namespace TellaDor.HUD
{
    public class HCOM_PI_DP_SteeringRetarder : GenericPanelHandlerPI
    {
        private HDES_PI_DP_SteeringRetarder _descriptor;
        private float steeringDegrees;
        private float retarderValue;
        private float autoRetarderValue;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_PI_DP_SteeringRetarder)descriptor;
            base.InitializeComponent(screen, descriptor);
            Initialized = true;
        }

        protected override void Update()
        {
            CheckValues();
        }

        private void CheckValues()
        {
            float telemValue;

            if (_telemetryService.TryGetValue(TelemetryId.SteerPosition, out telemValue))
            {
                // Both the image and its text must be assigned, as OnSteerPosition writes to each.
                if (_descriptor.steeringImage != null && _descriptor.steeringDegreesText != null)
                {
                    if (telemValue != steeringDegrees)
                    {
                        steeringDegrees = telemValue;
                        OnSteerPosition(steeringDegrees);
                    }
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.ManualRetarder, out telemValue))
            {
                if (_descriptor.retarderSlider != null && _descriptor.retarderPercentageText != null)
                {
                    if (telemValue != retarderValue)
                    {
                        retarderValue = telemValue;
                        // The slider takes the raw reading while the text shows it as a
                        // percentage: 0.25 sets the slider to 0.25 and shows "25.00%".
                        _descriptor.retarderSlider.value = retarderValue;
                        _descriptor.retarderPercentageText.text = (retarderValue * 100f).ToString("F2") + "%";
                    }
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.AutoRetarderMode, out telemValue))
            {
                if (_descriptor.autoRetarderText != null)
                {
                    if (telemValue != autoRetarderValue)
                    {
                        autoRetarderValue = telemValue;

                        // Only a reading of exactly 1 shows ON; any other value, such as 0 or 0.5,
                        // shows OFF.
                        if (autoRetarderValue == 1)
                            _descriptor.autoRetarderText.text = "ON";
                        else
                            _descriptor.autoRetarderText.text = "OFF";
                    }
                }
            }
        }

        private void OnSteerPosition(float data)
        {
            SetWheelPosition(data);
            SetDegreesText(data);
        }

        public void SetWheelPosition(float data)
        {
            // The reading is scaled by maxValueRot, negated and applied as an absolute rotation
            // about Z: with maxValueRot 90, a reading of 0.5 sets -45 degrees.
            var myRot = (-1.0f) * data * _descriptor.maxValueRot;
            _descriptor.steeringImage.transform.rotation = Quaternion.Euler(0, 0, myRot);
        }

        public void SetDegreesText(float data)
        {
            // Shows the raw reading with two decimals, not the rotation angle.
            _descriptor.steeringDegreesText.text = data.ToString("F2");
        }
    }
}
