/*
 * Positions two servo indicator images from steering and loader input telemetry for this model.
 * SteerPosition moves the left indicator horizontally. Loader bucket input sets the right
 * indicator's Y, negated, and boom input sets its X, scaled through ConvertXValue and
 * ConvertYValue. Values are cached and the UI changes only on a new reading.
 */
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using VehicleDynamics;
using Zenject;
using TMPro;

namespace TellaDor.HUD
{
    public class HCOM_PI_2900_Servos : HCOM_PI_Excavator_Controls
    {
		#region Fields

		#endregion Fields

		#region Methods

		private HDES_PI_2900_Servos _descriptor;
		private float lServoXPos;
		/// <summary>
		/// lServoYPos is never assigned in this class, so it stays 0 and the left indicator moves
		/// only horizontally.
		/// </summary>
		private float lServoYPos;
		private float rServoXPos;
		private float rServoYPos;
		private RectTransform lServoRect;
		private RectTransform rServoRect;

		public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_PI_2900_Servos)descriptor;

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
			_telemetryService.OnServiceReady -= OnTelemetryServiceReady;

			_telemetryReady = true;
		}

		public override void CheckValues()
		{
			var value = -1f;

			if (_telemetryService.TryGetValue(TelemetryId.SteerPosition, out value) && ObjectUtil.IsNotNull(_descriptor.lServo) && lServoXPos != value)
			{
				lServoXPos = value;
				lServoRect.anchoredPosition = new Vector3(ConvertXValue(lServoXPos), ConvertYValue(lServoYPos), this.transform.position.z);
			}

			if (_telemetryService.TryGetValue(TelemetryId.LoaderBucketInput, out value) && ObjectUtil.IsNotNull(_descriptor.rServo) && rServoYPos != value)
			{
				rServoYPos = value;
				// Only the Y axis is negated here, and the X axis keeps the sign of the boom
				// input.
				rServoRect.anchoredPosition = new Vector3(ConvertXValue(rServoXPos), ConvertYValue(-rServoYPos), this.transform.position.z);
			}

			if (_telemetryService.TryGetValue(TelemetryId.LoaderBoomInput, out value) && ObjectUtil.IsNotNull(_descriptor.lServo) && rServoXPos != value)
			{
				rServoXPos = value;
				rServoRect.anchoredPosition = new Vector3(ConvertXValue(rServoXPos), ConvertYValue(-rServoYPos), this.transform.position.z);
			}
		}

		#endregion Methods
	}
}
