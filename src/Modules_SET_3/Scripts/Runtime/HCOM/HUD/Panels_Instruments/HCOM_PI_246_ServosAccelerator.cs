/*
 * Moves two joystick indicator images and a gas slider to match control-input telemetry. Bucket
 * and boom inputs set the right indicator's X and Y, and sideways and forward track inputs set the
 * left one's. Each input is scaled by the panel's half-extents from the descriptor. Positions and
 * the gas value are cached in fields, so the UI is touched only when a reading changes. Updates
 * start once the telemetry service reports ready.
 */
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics;
using Zenject;
using Coffee.UIEffects;
using TMPro;

namespace TellaDor.HUD
{
    public class HCOM_PI_246_ServosAccelerator : GenericPanelHandlerPI
    {
        #region Fields

        private HDES_PI_246_ServosAccelerator _descriptor;
        /// <summary>
        /// The servo positions start at -10 so that the first real reading always differs and moves
        /// the indicator.
        /// </summary>
        private float lServoXPos = -10;
        private float lServoYPos = -10;
        private float rServoXPos = -10;
        private float rServoYPos = -10;
        private RectTransform lServoRect;
        private RectTransform rServoRect;
        private float gasValueNorm = 0;

        /// <summary>
        /// This flag gates Update. It is separate from Initialized, which InitializeComponent sets
        /// even while telemetry is still pending.
        /// </summary>
        public bool _telemetryReady;
        public float duration = 0.5f;

        #endregion Fields

        #region Methods

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_PI_246_ServosAccelerator)descriptor;

            base.InitializeComponent(screen, descriptor);

            lServoRect = _descriptor.lServo.rectTransform;
            rServoRect = _descriptor.rServo.rectTransform;

            if (_telemetryService.IsServiceReady)
            {
                _telemetryReady = true;
            }
            else
            {
                _telemetryService.OnServiceReady += OnTelemetryServiceReady;
            }

            Initialized = true;
        }

        public virtual void OnTelemetryServiceReady(IService service)
        {
            _telemetryService.OnServiceReady -= OnTelemetryServiceReady;
            _telemetryReady = true;
        }

        protected override void Update()
        {
            if (_telemetryReady)
            {
                CheckValues();
            }
        }

        public virtual void CheckValues()
        {
            var value = -1f;

            //Bucket
            if (_telemetryService.TryGetValue(TelemetryId.LoaderBucketInput, out value) && ObjectUtil.IsNotNull(_descriptor.rServo) && rServoXPos != value)
            {
                rServoXPos = value;
                // Both right-servo axes are negated. With an input of 0.5 and maxX 100, X becomes
                // -50. The Vector3 is converted to the Vector2 anchoredPosition, so its z is
                // dropped. The other axis uses its cached value, which stays at -10 scaled until
                // that axis is first read.
                rServoRect.anchoredPosition = new Vector3(ConvertXValue(-rServoXPos), ConvertYValue(-rServoYPos), this.transform.position.z);
            }

            if (_telemetryService.TryGetValue(TelemetryId.LoaderBoomInput, out value) && ObjectUtil.IsNotNull(_descriptor.rServo) && rServoYPos != value)
            {
                rServoYPos = value;
                rServoRect.anchoredPosition = new Vector3(ConvertXValue(-rServoXPos), ConvertYValue(-rServoYPos), this.transform.position.z);
            }

            //Track
            if (_telemetryService.TryGetValue(TelemetryId.SidewaysTrackInput, out value) && ObjectUtil.IsNotNull(_descriptor.lServo) && (lServoXPos != value))
            {
                lServoXPos = value;
                // The left servo is not negated, so an input of 0.5 with maxX 100 puts it at +50.
                lServoRect.anchoredPosition = new Vector3(ConvertXValue(lServoXPos), ConvertYValue(lServoYPos), this.transform.position.z);
            }

            if (_telemetryService.TryGetValue(TelemetryId.ForwardsTrackInput, out value) && ObjectUtil.IsNotNull(_descriptor.lServo) && (lServoYPos != value))
            {
                lServoYPos = value;
                lServoRect.anchoredPosition = new Vector3(ConvertXValue(lServoXPos), ConvertYValue(lServoYPos), this.transform.position.z);
            }

            // The slider takes the normalized value directly, and the text shows it as a
            // percentage: 0.73 gives "73%".
            if (_telemetryService.TryGetValue(TelemetryId.GasPedal, out value) && (value != gasValueNorm) && _descriptor.gasSlider != null && _descriptor.gasPercentageText != null)
            {
                gasValueNorm = value;
                _descriptor.gasSlider.value = gasValueNorm;
                _descriptor.gasPercentageText.text = (gasValueNorm * 100).ToString("F0") + '%';
            }

        }

        /// <summary>
        /// Input in the range -1 to 1 maps to the range -maxX to +maxX in anchored units.
        /// </summary>
        public virtual float ConvertXValue(float value)
        {
            return value * _descriptor.panelDimensions.maxX;
        }

        public virtual float ConvertYValue(float value)
        {
            return value * _descriptor.panelDimensions.maxY;
        }

        #endregion Methods
    }
}
