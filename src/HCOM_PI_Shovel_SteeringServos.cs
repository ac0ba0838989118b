/*
 * Shows steering and two servo indicators. Update calls CheckValues every frame, with no
 * base.Update and no Initialized check. SteerPosition moves the steering image sideways, scaled by
 * steeringBounds, and the same value is also shown with two decimals. LoaderBucketInput drives the
 * left percentage text and image, and LoaderBoomInput drives the right ones.
 */
using TellaDor.Services.Telemetry;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
	public class HCOM_PI_Shovel_SteeringServos : GenericPanelHandlerPI
	{
		#region private variables
		private HDES_PI_Shovel_SteeringServos _descriptor;
		/// <summary>
		/// Cached in InitializeComponent, which reads descriptor.steeringImage without a null
		/// check.
		/// </summary>
		private RectTransform steeringRect;
		
		/// <summary>
		/// All start at -10, so the first reading of each value is applied.
		/// </summary>
		private float steeringValueNorm = -10;
		private float steeringDegreesValue = -10;
		private float lServoPercentage = -10;
		private float rServoPercentage = -10;
		private float lServoValue = -10;
		private float rServoValue = -10;
		#endregion

		public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
		{
			_descriptor = (HDES_PI_Shovel_SteeringServos) descriptor;
			base.InitializeComponent(screen, descriptor);
			Initialized = true;
			steeringRect = _descriptor.steeringImage.rectTransform;
		}
		
		protected override void Update()
		{
			CheckValues();
		}

		private void CheckValues()
		{
			if (_telemetryService.TryGetValue(TelemetryId.SteerPosition, out float steeringValueNorm))
				if (steeringValueNorm != this.steeringValueNorm)
					if(_descriptor.steeringImage != null)
					{
						this.steeringValueNorm = steeringValueNorm;
						// With a reading of 0.5 and steeringBounds of 100, the image sits at x =
						// 50.
						steeringRect.anchoredPosition = new Vector3(ConvertXValue(this.steeringValueNorm),0,0);
					}
			
			if (_telemetryService.TryGetValue(TelemetryId.SteerPosition, out float steeringDegreesValue))
				if (steeringDegreesValue != this.steeringDegreesValue)
					if(_descriptor.steeringDegreesText != null)
					{
						this.steeringDegreesValue = steeringDegreesValue;
						_descriptor.steeringDegreesText.text = this.steeringDegreesValue.ToString("F2");
					}
			
			if (_telemetryService.TryGetValue(TelemetryId.LoaderBucketInput, out float lServoPercentage))
				if (lServoPercentage != this.lServoPercentage)
					if(_descriptor.leftServoPercentageText != null)
					{
						this.lServoPercentage = lServoPercentage;
						// A reading of 0.374 is shown as "37%".
						_descriptor.leftServoPercentageText.text = (this.lServoPercentage * 100).ToString("F0") + "%";
					}
			
			if (_telemetryService.TryGetValue(TelemetryId.LoaderBoomInput, out float rServoPercentage))
				if (rServoPercentage != this.rServoPercentage)
					if(_descriptor.rightServoPercentageText != null)
					{
						this.rServoPercentage = rServoPercentage;
						_descriptor.rightServoPercentageText.text = (this.rServoPercentage * 100).ToString("F0") + "%";
					}
			
			// Kept separate from the percentage fields, so the image and the text each track their
			// own last value.
			if (_telemetryService.TryGetValue(TelemetryId.LoaderBucketInput, out float lServoValue))
				if (lServoValue != this.lServoValue)
				{
					this.lServoValue = lServoValue;
					SetServosValue(_descriptor.leftServoImage, this.lServoValue);
				}
				
			if (_telemetryService.TryGetValue(TelemetryId.LoaderBoomInput, out float rServoValue))
				if (rServoValue != this.rServoValue)
				{
					this.rServoValue = rServoValue;
					SetServosValue(_descriptor.rightServoImage, this.rServoValue);
				}
		}
		
		private float ConvertXValue(float value)
		{
			return value * _descriptor.steeringBounds;
		}

		/// <summary>
		/// 49 * value + 49 maps -1..1 to 0..98 on the y axis: 0.5 gives 73.5, -0.5 gives 24.5, and
		/// 0 gives 49. All three branches give the same result as that formula.
		/// </summary>
		private void SetServosValue(Image servo, float value)
		{
			if (value > 0)
			{
				var result = 49 * value + 49;
				servo.rectTransform.anchoredPosition = new Vector2(0, result);
			}
			else if (value < 0)
			{
				var result = 49 * value + 49;
				servo.rectTransform.anchoredPosition = new Vector2(0, result);
			}
			else
			{
				servo.rectTransform.anchoredPosition = new Vector2(0, 49);
			}
		}
	}
}
