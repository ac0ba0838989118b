/*
 * Moves and rotates two servo images on the panel from telemetry inputs. The right servo's
 * position comes from MolboardSideShiftInput and RightLiftCylinderInput, and its rotation from
 * CircleRotationInput; the left servo uses CurrentSteer, LeftLiftCylinderInput and
 * ArticulationInput. Each reading is cached and applied only when it changes, and position
 * readings are scaled to panel units by ConvertXValue and ConvertYValue.
 */
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using UnityEngine;

namespace TellaDor.HUD
{
    public class HCOM_PI_140_Servos : GenericPanelHandlerPI
    {
        private HDES_PI_140_Servos _descriptor;

        /// <summary>
        /// Cached in InitializeComponent, so both lServo and rServo must be assigned on the
        /// descriptor before initialization.
        /// </summary>
        private RectTransform lServoRect;
        private RectTransform rServoRect;

        /// <summary>
        /// Position caches start at -10 so the first readings differ from them and get applied.
        /// </summary>
        private float lServoXPos = -10f;
        private float lServoYPos = -10f;

        private float rServoXPos = -10f;
        private float rServoYPos = -10f;
        public float duration = .5f;

        /// <summary>
        /// Rotation caches start at -100 for the same reason.
        /// </summary>
        private float lServoRot = -100f;
        private float rServoRot = -100f;

        /// <summary>
        /// Set once telemetry is ready; Update polls nothing until then.
        /// </summary>
        public bool _telemetryReady;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_PI_140_Servos)descriptor;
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

        public virtual void OnTelemetryServiceReady(IService service)
        {
            _telemetryService.OnServiceReady -= OnTelemetryServiceReady;
            _telemetryReady = true;
        }

        /// <summary>
        /// base.Update is not called, so only CheckValues runs each frame.
        /// </summary>
        protected override void Update()
        {
            if (_telemetryReady)
            {
                CheckValues();
            }
        }

        public virtual void CheckValues()
        {
            float value;

            if (_telemetryService.TryGetValue(TelemetryId.MolboardSideShiftInput,
                    out value) &&
                ObjectUtil.IsNotNull(_descriptor.rServo) && rServoXPos != value)
            {
                rServoXPos = value;
                // The X reading is negated before scaling. The Vector3 is converted implicitly to
                // the Vector2 anchoredPosition, so its z component is dropped.
                rServoRect.anchoredPosition = new Vector3(ConvertXValue(-rServoXPos),
                    ConvertYValue(rServoYPos), this.transform.position.z);
            }

            if (_telemetryService.TryGetValue(TelemetryId.RightLiftCylinderInput,
                    out value) &&
                ObjectUtil.IsNotNull(_descriptor.rServo) && rServoYPos != value)
            {
                rServoYPos = value;
                rServoRect.anchoredPosition = new Vector3(ConvertXValue(rServoXPos),
                    ConvertYValue(rServoYPos), this.transform.position.z);
            }

            if (_telemetryService.TryGetValue(TelemetryId.CurrentSteer,
                    out value) &&
                ObjectUtil.IsNotNull(_descriptor.lServo) && lServoXPos != value)
            {
                lServoXPos = value;
                lServoRect.anchoredPosition = new Vector3(ConvertXValue(-lServoXPos),
                    ConvertYValue(lServoYPos), this.transform.position.z);
            }

            if (_telemetryService.TryGetValue(TelemetryId.LeftLiftCylinderInput,
                    out value) &&
                ObjectUtil.IsNotNull(_descriptor.lServo) && lServoYPos != value)
            {
                lServoYPos = value;
                lServoRect.anchoredPosition = new Vector3(ConvertXValue(lServoXPos),
                    ConvertYValue(lServoYPos), this.transform.position.z);
            }

            if (_telemetryService.TryGetValue(TelemetryId.ArticulationInput,
                    out value) &&
                ObjectUtil.IsNotNull(_descriptor.lServo) && lServoRot != value)
            {
                lServoRot = value;
                // Rotation is the reading times maxServoRotation, negated for the left servo: with
                // maxServoRotation 30 and ArticulationInput 0.5, the left servo turns to -15
                // degrees, while a CircleRotationInput of 0.5 turns the right one to 15.
                lServoRect.localEulerAngles = new Vector3(0, 0,
                    _descriptor.maxServoRotation * -value);
            }

            if (_telemetryService.TryGetValue(TelemetryId.CircleRotationInput,
                    out value) &&
                ObjectUtil.IsNotNull(_descriptor.rServo) && rServoRot != value)
            {
                rServoRot = value;
                rServoRect.localEulerAngles = new Vector3(0, 0,
                    _descriptor.maxServoRotation * value);
            }
        }

        /// <summary>
        /// Scales a reading by the panel's maximum extent; for example, 0.5 with maxX 100 gives 50.
        /// The method is virtual so subclasses can change the mapping.
        /// </summary>
        public virtual float ConvertXValue(float value)
        {
            return (value * _descriptor.panelDimensions.maxX);
        }

        /// <summary>
        /// Applies the same scaling to Y, using maxY.
        /// </summary>
        public virtual float ConvertYValue(float value)
        {
            return (value * _descriptor.panelDimensions.maxY);
        }
    }
}
