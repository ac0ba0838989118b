/*
 * Mirrors excavator joystick and track telemetry on a HUD panel every frame. InitializeComponent
 * caches the two servo RectTransforms. Once the telemetry service is ready, either at once or
 * through its OnServiceReady event, IsIsoSaeMode records whether an ISO/SAE mode value exists and
 * sets _telemetryReady, which gates Update. CheckValues then reads each telemetry id, compares it
 * with a cached field and writes to the UI only when the value changed. Servo positions move the
 * left and right knob RectTransforms, the horn toggles the images registered in InitDict, and the
 * tracks move the chain images and update their percentage texts.
 */
namespace TellaDor.HUD
{
    using DG.Tweening;
    using TellaDor;
    using TellaDor.Services.Telemetry;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    public class HCOM_PI_Excavator_Controls : GenericPanelHandlerPI
    {
        private HDES_PI_Excavator_Controls _descriptor;
        /// <summary>
        /// Last applied joystick axes in raw telemetry units. Left X takes swing input and right X
        /// takes bucket input, while the two Y values take stick or boom input depending on
        /// _isoSaeMode. They start at 0, so a first reading of 0 counts as unchanged and leaves the
        /// knob where it is.
        /// </summary>
        private float lServoXPos, lServoYPos, rServoXPos, rServoYPos;
        private RectTransform lServoRect, rServoRect;
        private float hornValue, finTruckValue, lChainValue, rChainValue;

        private bool _isoSaeExists;
        /// <summary>
        /// Stays 0 unless the IsoSaeMode id was found during setup. In CheckValues, 0 and 1 select
        /// the two stick/boom layouts, and any other value makes stick and boom input ignored.
        /// </summary>
        private float _isoSaeMode;

        public float duration = .5f;

        public bool _telemetryReady;

        /// <summary>
        /// Initialized is set straight away, but Update polls nothing until _telemetryReady is set
        /// by IsIsoSaeMode, either here or from the service's ready event.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_PI_Excavator_Controls) descriptor;
            base.InitializeComponent(screen, descriptor);
            lServoRect = _descriptor.lServo.rectTransform;
            rServoRect = _descriptor.rServo.rectTransform;
            if (_telemetryService.IsServiceReady)
            {
                IsIsoSaeMode();
            } else
                _telemetryService.OnServiceReady += OnTelemetryServiceReady;

            Initialized = true;
        }

        protected override void InitDict()
        {
            if (_descriptor.horn != null)
            {
                AddSprite(TelemetryId.Horn, _descriptor.horn);
            }
            if (_descriptor.finTruck != null)
            {
                AddSprite(TelemetryId.Overheating, _descriptor.finTruck);
            }
        }

        /// <summary>
        /// _telemetryReady is set whether or not the id exists. Only _isoSaeExists depends on the
        /// lookup, so machines without the id stay in mode 0.
        /// </summary>
        public virtual void IsIsoSaeMode()
        {
            if (_telemetryService.TryGetValue(TelemetryId.IsoSaeMode, out float telemetry)) // Comprueba que estamos en modo ISO u SAE
            {
                _isoSaeExists = true;
            }

            _telemetryReady = true;
        }

        public virtual void OnTelemetryServiceReady(TellaDor.Services.IService service)
        {
            // Unsubscribes before doing the one-time setup, so a later ready event cannot run it
            // again.
            _telemetryService.OnServiceReady -= OnTelemetryServiceReady;
            IsIsoSaeMode();
        }

        protected override void Update()
        {
            if (_telemetryReady)
            {
                CheckValues();
            }
        }

        protected override void ApplyOnPanel(TelemetryId id, float value)
        {
            bool val = (bool) ParseDataToT(value, typeof(bool));

            // Ids with no registered images are ignored, including ids whose descriptor image was
            // null in InitDict.
            if (!sprites.ContainsKey(id))
            {
                return;
            }

            foreach (Image image in sprites[id])
            {
                SetActive(image, val);
            }
        }

        public virtual void CheckValues()
        {
            float telemetry;
            // The mode is re-read each frame, but only if it existed during setup.
            if (_isoSaeExists && _telemetryService.TryGetValue(TelemetryId.IsoSaeMode, out float isoSaeMode) && isoSaeMode != _isoSaeMode)
            {
                _isoSaeMode = isoSaeMode;
            }

            if (_telemetryService.TryGetValue(TelemetryId.ExcavatorSwingInput, out telemetry) && ObjectUtil.IsNotNull(_descriptor.lServo) && lServoXPos != telemetry)
            {
                lServoXPos = telemetry;
                // Values are negated and then scaled by the panel extents: a swing of 0.5 with
                // maxX 100 puts the knob at x = -50. The Vector3 is narrowed to the Vector2
                // anchoredPosition, so the z term is dropped.
                lServoRect.anchoredPosition = new Vector3(ConvertXValue(-lServoXPos), ConvertYValue(-lServoYPos), transform.position.z);
            }

            if (_telemetryService.TryGetValue(TelemetryId.ExcavatorStickInput, out telemetry) && ObjectUtil.IsNotNull(_descriptor.rServo))
            {
                // Mode 0 sends stick input to the left knob's Y and mode 1 sends it to the right
                // knob's Y. The boom block below does the reverse.
                if (_isoSaeMode == 0)
                {
                    if (lServoYPos != telemetry)
                    {
                        lServoYPos = telemetry;
                        lServoRect.anchoredPosition = new Vector3(ConvertXValue(-lServoXPos), ConvertYValue(-lServoYPos), transform.position.z);
                    }
                }
                else if (_isoSaeMode == 1)
                {
                    if (rServoYPos != telemetry)
                    {
                        rServoYPos = telemetry;
                        rServoRect.anchoredPosition = new Vector3(ConvertXValue(-rServoXPos), ConvertYValue(-rServoYPos), transform.position.z);
                    }
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.ExcavatorBucketInput, out telemetry) && ObjectUtil.IsNotNull(_descriptor.lServo) && rServoXPos != telemetry)
            {
                rServoXPos = telemetry;
                rServoRect.anchoredPosition = new Vector3(ConvertXValue(-rServoXPos), ConvertYValue(-rServoYPos), transform.position.z);
            }

            if (_telemetryService.TryGetValue(TelemetryId.ExcavatorBoomInput, out telemetry) && ObjectUtil.IsNotNull(_descriptor.rServo))
            {
                if (_isoSaeMode == 0)
                {
                    if (rServoYPos != telemetry)
                    {
                        rServoYPos = telemetry;
                        rServoRect.anchoredPosition = new Vector3(ConvertXValue(-rServoXPos), ConvertYValue(-rServoYPos), transform.position.z);
                    }
                }
                else if (_isoSaeMode == 1)
                {
                    if (lServoYPos != telemetry)
                    {
                        lServoYPos = telemetry;
                        lServoRect.anchoredPosition = new Vector3(ConvertXValue(-lServoXPos), ConvertYValue(-lServoYPos), transform.position.z);
                    }
                }
            }

            // The horn goes through ApplyOnPanel, which shows or hides every image registered
            // under Horn.
            if (_telemetryService.TryGetValue(TelemetryId.Horn, out telemetry) && telemetry != hornValue)
            {
                hornValue = telemetry;
                ApplyOnPanel(TelemetryId.Horn, hornValue);
            }

            if (_telemetryService.TryGetValue(TelemetryId.LeftTrack, out telemetry) && telemetry != lChainValue)
            {
                lChainValue = telemetry;
                SetChainValue(_descriptor.lChain, lChainValue);
                // Track values are printed as percentages with two decimals, so 0.5 becomes
                // 50.00%.
                _descriptor.leftChainPercentageText.text = (lChainValue * 100).ToString("F2") + "%";
            }

            if (_telemetryService.TryGetValue(TelemetryId.RightTrack, out telemetry) && telemetry != rChainValue)
            {
                rChainValue = telemetry;
                SetChainValue(_descriptor.rChain, rChainValue);
                _descriptor.rightChainPercentageText.text = (rChainValue * 100).ToString("F2") + "%";
            }
        }

        /// <summary>
        /// Places the chain image vertically and always resets X to 0. Positive values give (value
        /// + 1) / 0.01176, so 0.5 gives about 127.55. Negative values give (value + 1) * 85, so
        /// -0.5 gives 42.5. Exactly 0 gives 85.
        /// </summary>
        private void SetChainValue(Image chain, float value)
        {
            if (value > 0)
            {
                chain.rectTransform.anchoredPosition = new Vector2(0, (value + 1) / 0.01176f);
            }
            else if (value < 0)
            {
                chain.rectTransform.anchoredPosition = new Vector2(0, (value + 1) * 85);
            }
            else
            {
                chain.rectTransform.anchoredPosition = new Vector2(0, 85);
            }
        }

        /// <summary>
        /// Multiplies by the descriptor's panelDimensions.maxX, and ConvertYValue does the same
        /// with maxY. Both are virtual, so a subclass can replace the mapping.
        /// </summary>
        public virtual float ConvertXValue(float value)
        {
            return value * _descriptor.panelDimensions.maxX;
        }

        public virtual float ConvertYValue(float value)
        {
            return value * _descriptor.panelDimensions.maxY;
        }
    }
}
