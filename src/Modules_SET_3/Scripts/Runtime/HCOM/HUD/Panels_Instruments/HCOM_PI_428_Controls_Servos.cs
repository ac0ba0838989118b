/*
 * Positions two servo indicator images from excavator input telemetry. The axis each input drives
 * depends on the cached backhoe mode and ISO/SAE mode. Swing always drives left X, and bucket
 * always drives right X. Stick and boom are routed to left Y or right Y by the two modes, and some
 * combinations are not drawn. Every axis is negated and scaled through ConvertXValue and
 * ConvertYValue.
 */
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using UnityEngine;
using System;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using VehicleDynamics;
using Zenject;
using TMPro;

namespace TellaDor.HUD
{
    public class HCOM_PI_428_Controls : HCOM_PI_Excavator_Controls
    {
        #region Fields

        #endregion Fields

        #region Methods

        private HDES_PI_428_Controls _descriptor;
        private float lServoXPos;
        private float lServoYPos;
        private float rServoXPos;
        private float rServoYPos;
        private RectTransform lServoRect;
        private RectTransform rServoRect;
        private float _isoSaeMode = 0;
        /// <summary>
        /// The backhoe mode is stored as an int. The change check compares it with the raw float
        /// reading.
        /// </summary>
        private int _backhoeMode;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_PI_428_Controls)descriptor;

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

        protected override void Update()
        {
            if (_telemetryReady)
            {
                CheckValues();
            }
        }

        public override void CheckValues()
        {
            var value = -1f;

            if(_telemetryService.TryGetValue(TelemetryId.BackhoeMode, out value) && _backhoeMode != value)
            {
                // Convert.ToInt32 rounds to the nearest integer, so 1.0 becomes 1.
                _backhoeMode = Convert.ToInt32(value);
            }

            if(_telemetryService.TryGetValue(TelemetryId.IsoSaeMode, out value) && value!= _isoSaeMode)
            {
                _isoSaeMode = value;
            }

            // Swing input always moves the left indicator horizontally, negated: 0.5 with maxX 100
            // gives -50.
            if (_telemetryService.TryGetValue(TelemetryId.ExcavatorSwingInput, out value) && ObjectUtil.IsNotNull(_descriptor.lServo) && lServoXPos != value)
            {
                lServoXPos = value;
                lServoRect.anchoredPosition = new Vector3(ConvertXValue(-lServoXPos), ConvertYValue(-lServoYPos), this.transform.position.z);
            }

            // Routing of stick input: backhoe mode 1 with ISO/SAE 0 goes to left Y, and ISO/SAE 1
            // goes to right Y in either backhoe mode. With backhoe mode not 1 and ISO/SAE 0, stick
            // input is not drawn. Any ISO/SAE value other than 0 or 1 draws nothing.
            if (_telemetryService.TryGetValue(TelemetryId.ExcavatorStickInput, out value) && ObjectUtil.IsNotNull(_descriptor.rServo))
            {
                if (_backhoeMode == 1)
                {
                    if (_isoSaeMode == 0)
                    {
                        if (lServoYPos != value)
                        {
                            lServoYPos = value;
                            lServoRect.anchoredPosition = new Vector3(ConvertXValue(-lServoXPos), ConvertYValue(-lServoYPos), this.transform.position.z);
                        }
                    }
                    else if (_isoSaeMode == 1 && rServoYPos != value)
                    {
                        rServoYPos = value;
                        rServoRect.anchoredPosition = new Vector3(ConvertXValue(-rServoXPos), ConvertYValue(-rServoYPos), this.transform.position.z);
                    }
                }
                else if (_isoSaeMode == 1 && rServoYPos != value)
                {
                    rServoYPos = value;
                    rServoRect.anchoredPosition = new Vector3(ConvertXValue(-rServoXPos), ConvertYValue(-rServoYPos), this.transform.position.z);
                }
                }

            // Bucket input always moves the right indicator horizontally.
            if (_telemetryService.TryGetValue(TelemetryId.ExcavatorBucketInput, out value) && ObjectUtil.IsNotNull(_descriptor.lServo) && rServoXPos != value)
            {
                rServoXPos = value;
                rServoRect.anchoredPosition = new Vector3(ConvertXValue(-rServoXPos), ConvertYValue(-rServoYPos), this.transform.position.z);
            }

            // Routing of boom input: ISO/SAE 0 goes to right Y in either backhoe mode. ISO/SAE 1
            // goes to left Y only in backhoe mode 1, and otherwise boom input is not drawn.
            if (_telemetryService.TryGetValue(TelemetryId.ExcavatorBoomInput, out value) && ObjectUtil.IsNotNull(_descriptor.rServo))
            {
                if (_backhoeMode == 1)
                {
                    if (_isoSaeMode == 0)
                    {
                        if (rServoYPos != value)
                        {
                            rServoYPos = value;
                            rServoRect.anchoredPosition = new Vector3(ConvertXValue(-rServoXPos), ConvertYValue(-rServoYPos), this.transform.position.z);
                        }
                    }
                    else if (_isoSaeMode == 1 && lServoYPos != value)
                    {
                        lServoYPos = value;
                        lServoRect.anchoredPosition = new Vector3(ConvertXValue(-lServoXPos), ConvertYValue(-lServoYPos), this.transform.position.z);
                    }
                }
                else if (_isoSaeMode == 0 && rServoYPos != value)
                {
                    rServoYPos = value;
                    rServoRect.anchoredPosition = new Vector3(ConvertXValue(-rServoXPos), ConvertYValue(-rServoYPos), this.transform.position.z);
                }
                
            }
        }

        #endregion Methods
    }
}
