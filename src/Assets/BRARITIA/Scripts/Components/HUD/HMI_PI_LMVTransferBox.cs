/*
 * Shows transfer box icons from telemetry. Once initialized, each frame reads the dashboard
 * switch, and the icons registered under the switch key follow it. A switch value of 0 resets the
 * caches and hides the tortoise-gear and neutral images. While the switch reads 1, CheckValues
 * shows the gear and neutral images whose telemetry value is 1.
 */
using TellaDor.Services.Telemetry;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HCOM_PI_LMVTransferBox : GenericPanelHandlerPI
    {
        HDES_PI_LMVTransferBox _descriptor;

        /// <summary>
        /// Displayed states and the last switch value. Zeroing the states while the switch is off
        /// makes a telemetry value of 1 differ from them, so it is shown again when the switch
        /// returns.
        /// </summary>
        float _tortoiseMod, _keyActiveValue, _transferBoxNeutral;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_PI_LMVTransferBox)descriptor;
            base.InitializeComponent(screen, descriptor);
            Initialized = true;
        }

        protected override void InitDict()
        {

            if (_descriptor.TrasmissionModImage != null)
            {
                AddSprite(TelemetryId.GearTortu, _descriptor.TrasmissionModImage);
            }

            if (_descriptor.TrasmissionModIcon != null)
            {
                AddSprite(TelemetryId.DashboardSwitch, _descriptor.TrasmissionModIcon);
            }
            if (_descriptor.TransferBoxNeutralImage != null)
            {
                AddSprite(TelemetryId.TransferBoxNeutral, _descriptor.TransferBoxNeutralImage);
            }
        }

        protected override void Update()
        {
            // Skips polling until InitializeComponent has finished.
            if (!Initialized) return;

            if (_telemetryService.TryGetValue(TelemetryId.DashboardSwitch, out float value))
                {
                    if (value != _keyActiveValue)
                    {
                        ApplyOnPanel(TelemetryId.DashboardSwitch, value);
                        if (value == 0)
                        {
                            _tortoiseMod = 0;
                            _transferBoxNeutral = 0;
                            SetActive(_descriptor.TrasmissionModImage, false);
                            SetActive(_descriptor.TransferBoxNeutralImage, false);
                        }
                    }

                    _keyActiveValue = value;

                    if (_keyActiveValue == 1)
                    {
                        CheckValues();
                    }
                }
        }

        /// <summary>
        /// Converts the value to bool through ParseDataToT, then sets every image registered under
        /// the id. An id with no images returns without changes.
        /// </summary>
        protected override void ApplyOnPanel(TelemetryId id, float value)
        {
            bool inValue = (bool)ParseDataToT(value, typeof(bool));

            if (!sprites.ContainsKey(id))
            {
                return;
            }

            foreach (Image image in sprites[id])
            {
                SetActive(image, inValue);
            }
        }

        void CheckValues()
        {
            if (_telemetryService.TryGetValue(TelemetryId.GearTortu, out float value))
            {
                if (value != _tortoiseMod)
                {
                    // For example, with telemetry at 1, the cache at 0 and the switch at 1, the
                    // cache becomes 1 and the image is shown. With the switch at 0 the result
                    // would be 0.
                    _tortoiseMod = (value == 1 && _keyActiveValue == 1) ? 1 : 0;
                    ApplyOnPanel(TelemetryId.GearTortu, _tortoiseMod);
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.TransferBoxNeutral, out value))
            {
                if (value != _transferBoxNeutral)
                {
                    _transferBoxNeutral = (value == 1 && _keyActiveValue == 1) ? 1 : 0;
                    ApplyOnPanel(TelemetryId.TransferBoxNeutral, _transferBoxNeutral);
                }
            }
        }
    }
}
