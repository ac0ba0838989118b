/*
 * Copies brake, retarder and pedal telemetry to sliders and percentage labels every frame. The
 * brake block has two modes. When the telemetry has a BrakeMec id, the manual retarder and the
 * mechanical brake share one label, weighted 80 and 20. Otherwise the EmergencyBrake value alone
 * drives the brake slider and that same label, scaled to 100. Each value is cached after it is
 * shown, and the UI is touched only when a reading differs from its cache.
 */
using TellaDor.Services.Telemetry;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HCOM_PI_Minesim_Pedals : GenericPanelHandlerPI
    {
        private HDES_PI_Minesim_Pedals _descriptor;

        /// <summary>
        /// Last values written to the UI; all start at 0, so initial readings of 0 cause no update.
        /// </summary>
        private float manualRetarderValueNorm;
        private float brakeMecValueNorm;
        private float brakeValueNorm;
        private float gasValueNorm;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {

            _descriptor = (HDES_PI_Minesim_Pedals)descriptor;

            base.InitializeComponent(screen, descriptor);

            Initialized = true;
        }

        protected override void Update()
        {
            CheckValues();
        }

        private void CheckValues()
        {
            // Retarder
            if (_telemetryService.ContainsId(TelemetryId.BrakeMec))
            {
                // The cache is updated only when the slider and label exist, so with missing UI
                // the comparison repeats every frame without effect.
                if (_telemetryService.TryGetValue(TelemetryId.ManualRetarder, out float manualRetarderValue) && manualRetarderValue != manualRetarderValueNorm)
                {
                    if (_descriptor.manualRetarderSlider != null && _descriptor.eBrakesPercentageText != null)
                    {
                        manualRetarderValueNorm = manualRetarderValue;
                        _descriptor.manualRetarderSlider.value = manualRetarderValueNorm;
                        // Example: retarder 0.5 and mechanical brake 1 give 40 + 20 = 60, shown as
                        // "60%"; F0 rounds to no decimals.
                        _descriptor.eBrakesPercentageText.text = ((manualRetarderValueNorm * 80) + (brakeMecValueNorm * 20)).ToString("F0") + "%";
                    }
                }
                // This writes the same label as the retarder branch, combining its own new value
                // with the retarder's cached value.
                if (_telemetryService.TryGetValue(TelemetryId.BrakeMec, out float brakeMecValue) && brakeMecValue != brakeMecValueNorm)
                {
                    if (_descriptor.brakeMecSlider != null && _descriptor.eBrakesPercentageText != null)
                    {
                        brakeMecValueNorm = brakeMecValue;
                        _descriptor.brakeMecSlider.value = brakeMecValueNorm;
                        _descriptor.eBrakesPercentageText.text = ((manualRetarderValueNorm * 80) + (brakeMecValueNorm * 20)).ToString("F0") + "%";
                    }
                }
            }
            else
            {
                // The emergency brake reuses the mechanical brake's cache and slider, so switching
                // modes compares against whichever value was stored last.
                if(_telemetryService.TryGetValue(TelemetryId.EmergencyBrake, out float emergencyBrakeValue) && emergencyBrakeValue != brakeMecValueNorm)
                {
                    if (_descriptor.brakeMecSlider != null && _descriptor.eBrakesPercentageText != null)
                    {
                        brakeMecValueNorm = emergencyBrakeValue;
                        _descriptor.brakeMecSlider.value = brakeMecValueNorm;
                        // Example: 0.25 becomes "25%".
                        _descriptor.eBrakesPercentageText.text = (brakeMecValueNorm * 100).ToString("F0") + "%";
                    }
                }
            }

            // Pedals
            if (_telemetryService.TryGetValue(TelemetryId.BrakePedal, out float brakeValue) && brakeValue != brakeValueNorm)
            {
                if (_descriptor.brakesSlider != null && _descriptor.brakesPercentageText != null)
                {
                    brakeValueNorm = brakeValue;
                    _descriptor.brakesSlider.value = brakeValueNorm;
                    // Example: 0.333 becomes "33%".
                    _descriptor.brakesPercentageText.text = (brakeValueNorm * 100).ToString("F0") + "%";
                }
            }
            if (_telemetryService.TryGetValue(TelemetryId.GasPedal, out float gasValue) && gasValue != gasValueNorm)
            {
                if (_descriptor.gasSlider != null && _descriptor.gasPercentageText != null)
                {
                    gasValueNorm = gasValue;
                    _descriptor.gasSlider.value = gasValueNorm;
                    _descriptor.gasPercentageText.text = (gasValueNorm * 100).ToString("F0") + "%";
                }
            }
        }
    }
}
