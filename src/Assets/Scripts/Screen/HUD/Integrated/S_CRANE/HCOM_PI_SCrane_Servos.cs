/*
 * Moves two joystick images to mirror the crane's servo inputs: the left stick takes rotation
 * input on X and telescopic input on Y, and the right stick takes boom lift on X and hook lift on
 * Y, with both right axes negated. Updates begin once the telemetry service is ready, either
 * already at initialization or later through its OnServiceReady event. Each axis is cached
 * separately, and a change on one axis redraws the stick from both cached axes through
 * ConvertXValue and ConvertYValue.
 */
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using UnityEngine;

namespace TellaDor.HUD
{
    /// <summary>
    /// Component responsible for animation of 2 servo joysticks for the crane cabin.
    /// </summary>
    public class HCOM_PI_SCrane_Servos : HCOM_PI_2900_Servos
    {
        private HDES_PI_SCrane_Pedals _descriptor;
        
        private float lServoXPos;
        private float lServoYPos;
        private float rServoXPos;
        private float rServoYPos;

        private RectTransform lServoRect;
        private RectTransform rServoRect;

        /// <summary>
        /// The descriptor is cast before the base call, and both RectTransforms are cached so that
        /// CheckValues does not look them up each frame.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_PI_SCrane_Pedals)descriptor;
            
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
        }

        protected override void Update()
        {
            if (_telemetryReady)
            {
                CheckValues();
            }
        }

        public override void OnTelemetryServiceReady(IService service)
        {
            // Removing the handler first means it runs only once, then the readiness flag lets
            // Update start polling.
            _telemetryService.OnServiceReady -= OnTelemetryServiceReady;
            _telemetryReady = true;
        }

        public override void CheckValues()
        {
            float value;

            if (_telemetryService.TryGetValue(TelemetryId.CraneRotationInput, out value) && ObjectUtil.IsNotNull(_descriptor.lServo) && lServoXPos != value)
            {
                lServoXPos = value;

                // The stick is rebuilt from both cached axes so the unchanged axis keeps its
                // place. anchoredPosition is a Vector2, so the z taken from the transform is
                // dropped.
                lServoRect.anchoredPosition =
                    new Vector3(ConvertXValue(lServoXPos), ConvertYValue(lServoYPos), transform.position.z);
            }

            if (_telemetryService.TryGetValue(TelemetryId.CraneHookLiftInput, out value) && ObjectUtil.IsNotNull(_descriptor.rServo) &&
                rServoYPos != value)
            {
                rServoYPos = value;
                // Both right-stick axes are negated, so a positive input moves the image toward
                // the negative side of that axis; the same expression follows the boom-lift change
                // below.
                rServoRect.anchoredPosition =
                    new Vector3(ConvertXValue(-rServoXPos), ConvertYValue(-rServoYPos), transform.position.z);
            }

            if (_telemetryService.TryGetValue(TelemetryId.CraneBoomLiftInput, out value) && ObjectUtil.IsNotNull(_descriptor.rServo) &&
                rServoXPos != value)
            {
                rServoXPos = value;
                rServoRect.anchoredPosition =
                    new Vector3(ConvertXValue(-rServoXPos), ConvertYValue(-rServoYPos), transform.position.z);
            }

            if (_telemetryService.TryGetValue(TelemetryId.CraneBoomTelescopicInput, out value) && ObjectUtil.IsNotNull(_descriptor.lServo) && lServoYPos != value)
            {
                lServoYPos = value;

                lServoRect.anchoredPosition =
                    new Vector3(ConvertXValue(lServoXPos), ConvertYValue(lServoYPos), transform.position.z);
            }
        }

    }
}
