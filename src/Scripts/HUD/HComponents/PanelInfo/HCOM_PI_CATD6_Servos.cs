using TellaDor.Services.Telemetry;
using UnityEngine;

namespace TellaDor.HUD
{
    /// <summary>
    /// HCOM_PI_CATD6_Servos : Manages the left and right servos.
    /// </summary>
    ///
    /// @ingroup g_hudComponent
    /// <para>
    /// ID: HCOM_PI_CATD6_Servos
    /// Ingroup: Publics, PanelInfo, Components
    /// Inherit: GenericPanelHandlerPI
    /// @n @n
    /// <b> Descriptor </b> @n @n
    /// Name: HDES_PI_CATD6_Servos @n @n
    ///
    /// <b> Secuence Diagram </b> @n @n
    /// \image html HCOM_PI_CATD6_Servos.jpg "HCOM_PI_CATD6_Servos.cs" width=100% @n @n
    /// </para>
    ///
    public class HCOM_PI_CATD6_Servos : GenericPanelHandlerPI
    {
        /// <summary>
        /// _descriptor : Handle to the servos descriptor.
        /// </summary>
        ///
        private HDES_PI_CATD6_Servos _descriptor = null;

        /// <summary>
        /// lServoXPos : X position of the left servo.
        /// </summary> 
        private float lServoXPos = -10;

        /// <summary>
        /// lServoRect : Transform of the left servo UI.
        /// </summary> 
        private RectTransform lServoRect = null;

        /// <summary>
        /// rServoXPos : X position of the right servo.
        /// </summary> 
        private float rServoXPos = -10;
        
        /// <summary>
        /// rServoYPos : Y position of the right servo.
        /// </summary> 
        private float rServoYPos = -10;
        
        /// <summary>
        /// rServoRot : Rotation of the right servo.
        /// </summary> 
        private float rServoRot = -100f;

        /// <summary>
        /// rServoRect : Transform of the right servo UI.
        /// </summary> 
        private RectTransform rServoRect = null;

        /// <summary>
        /// _telemetryReady : Indicates when the telemetry service is ready.
        /// </summary> 
        public bool _telemetryReady = false;
        
        /// <summary>
        /// Called when the component is created.
        /// Injects other dependencies.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_PI_CATD6_Servos) descriptor;

            base.InitializeComponent(screen, descriptor);

            lServoRect = _descriptor.lServo.rectTransform;
            rServoRect = _descriptor.rServo.rectTransform;

            // Telemetry service events.
            if (_telemetryService.IsServiceReady)
            {
                _telemetryReady = true;
            }
            else
            {
                _telemetryService.OnServiceReady += OnTelemetryServiceReady;
            }
        }

        /// <summary>
        /// When the telemetry service is loaded it enables the Update() method.
        /// </summary>
        public virtual void OnTelemetryServiceReady(TellaDor.Services.IService service)
        {
            // Unsubscribes itself so the ready handler runs only once.
            _telemetryService.OnServiceReady -= OnTelemetryServiceReady;
            _telemetryReady = true;
        }

        /// <summary>
        /// Called every frame
        /// </summary>
        protected override void Update()
        {
            // Servos are not touched until telemetry is ready.
            if (_telemetryReady)
            {
                CheckValues();
            }
        }

        /// <summary>
        /// CheckValues : Check every value and update only if they have changed.
        /// </summary>
        public virtual void CheckValues()
        {
            // Each input is read on its own; a missing reading leaves that servo axis unchanged.
            if (_telemetryService.TryGetValue(TelemetryId.BladeTiltInput, out float value))
            {
                if (ObjectUtil.IsNotNull(_descriptor.rServo))
                {
                    // The -10 starting values make the first reading count as a change, unless
                    // telemetry reports exactly -10.
                    if (rServoXPos != value)
                    {
                        rServoXPos = value;
                        // Lift is negated, so a positive lift moves the servo down. For example,
                        // tilt 0.5 and lift 0.25 with maxX 200 and maxY 80 give (100, -20). The z
                        // part is dropped when stored as a 2D anchored position.
                        rServoRect.anchoredPosition =
                            new Vector3(ConvertXValue(rServoXPos), ConvertYValue(-rServoYPos), transform.position.z);
                    }
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.BladeLiftInput, out value))
            {
                if (ObjectUtil.IsNotNull(_descriptor.rServo))
                {
                    if (rServoYPos != value)
                    {
                        rServoYPos = value;
                        // The whole position is rewritten, so the stored X is reused with the new
                        // Y.
                        rServoRect.anchoredPosition =
                            new Vector3(ConvertXValue(rServoXPos), ConvertYValue(-rServoYPos),
                                transform.position.z);
                    }
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.SidewaysTrackInput, out value))
            {
                if (ObjectUtil.IsNotNull(_descriptor.lServo))
                {
                    // The left servo is updated every frame without a change check, and its Y is
                    // always 0.
                    lServoXPos = value;
                    lServoRect.anchoredPosition =
                        new Vector3(ConvertXValue(lServoXPos), 0, transform.position.z);
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.BladeRotationInput, out value))
            {
                if (ObjectUtil.IsNotNull(_descriptor.rServo))
                {
                    if (rServoRot != value)
                    {
                        rServoRot = value;
                        // Negative z turns a positive input clockwise. For example, input 0.5 with
                        // maxServoRotation 30 gives -15 degrees.
                        rServoRect.localEulerAngles = new Vector3(0, 0, _descriptor.maxServoRotation * -value);
                    }
                }
            }
        }

        /// <summary>
        /// ConvertXValue : Returns the equivalent x value.
        /// </summary>
        public virtual float ConvertXValue(float value)
        {
            // A plain scale, for example 0.5 × 200 = 100.
            return value * _descriptor.panelDimensions.maxX;
        }

        /// <summary>
        /// ConvertYValue : Returns the equivalent y value.
        /// </summary>
        public virtual float ConvertYValue(float value)
        {
            return value * _descriptor.panelDimensions.maxY;
        }
    }
}
