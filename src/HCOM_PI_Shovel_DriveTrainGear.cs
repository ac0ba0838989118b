/*
 * Shows the shovel's drive-train state: one highlighted image per automatic gear, the XEGear value
 * as text with one decimal, and a parking image driven by HandBrake. Update calls only
 * CheckValues, not base.Update, and InitDict registers the parking image so the overridden
 * ApplyOnPanel can toggle it by id.
 */
using TellaDor.Services.Telemetry;
using TMPro;
using UnityEngine.UI;

namespace TellaDor.HUD
{
	public class HCOM_PI_Shovel_DriveTrainGear : GenericPanelHandlerPI
	{
		#region private variables
		private HDES_PI_Shovel_DriveTrainGear _descriptor;
		/// <summary>
		/// These start at -10, so the first reading, including 0, counts as a change.
		/// </summary>
		private float gearValue = -10;
		private float gearDecimalsValue = -10;
		private float parkingValue = -10;
		#endregion

		public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
		{
			_descriptor = (HDES_PI_Shovel_DriveTrainGear) descriptor;
			base.InitializeComponent(screen, descriptor);
			Initialized = true;
		}

		protected override void Update()
		{
			CheckValues();
		}
		
		protected override void InitDict()
		{
			if (_descriptor.parkingImage != null)
				AddSprite(TelemetryId.HandBrake, _descriptor.parkingImage);
		}

		/// <summary>
		/// Converts the value to bool with ParseDataToT and sets every image registered under the
		/// id; ids that were never registered are ignored.
		/// </summary>
		protected override void ApplyOnPanel(TelemetryId id, float value)
		{
			bool boolValue = (bool) ParseDataToT(value, typeof(bool));
			
			if(!sprites.ContainsKey(id))
				return;
			
			foreach (Image image in sprites[id])
				SetActive(image, boolValue);
		}
		
		private void CheckValues()
		{
			if (_telemetryService.TryGetValue(TelemetryId.AutomaticGear, out float gear))
				if (_descriptor.gearImages.Length != 0 && gear != gearValue)
				{
					gearValue = gear;

					// Gear 2 lights image index 2, gear 3 lights index 1 and gear 4 lights index
					// 0, after hiding all the others; any other gear leaves the images as they
					// were, though gearValue is still updated. These cases need at least three
					// gear images.
					switch (gear)
					{
						case 2:
							foreach (Image image in _descriptor.gearImages)
								SetActive(image, false);
							SetActive(_descriptor.gearImages[2], true);
							break;
						case 3:
							foreach (Image image in _descriptor.gearImages)
								SetActive(image, false);
							SetActive(_descriptor.gearImages[1], true);
							break;
						case 4:
							foreach (Image image in _descriptor.gearImages)
								SetActive(image, false);
							SetActive(_descriptor.gearImages[0], true);
							break;
					}
				}

			if (_telemetryService.TryGetValue(TelemetryId.XEGear, out float gearDecimal))
				if (ObjectUtil.IsNotNull(_descriptor.gearDecimalsValue) && gearDecimal != gearDecimalsValue)
				{
					gearDecimalsValue = gearDecimal;
					// A value of 3 is shown as "3.0".
					_descriptor.gearDecimalsValue.text = gearDecimal.ToString("F1"); 
				}

			if (_telemetryService.TryGetValue(TelemetryId.HandBrake, out float parking))
				if (ObjectUtil.IsNotNull(_descriptor.parkingImage) && parking != parkingValue)
				{
					parkingValue = parking;
					ApplyOnPanel(TelemetryId.HandBrake, parkingValue);
				}
		}
	}
}
