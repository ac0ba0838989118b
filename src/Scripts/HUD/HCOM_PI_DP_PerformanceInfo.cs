/*
 * Shows dump-body state on the panel. Each frame CheckValues polls telemetry, caches each reading
 * in a field and acts only when it changes. The up, down, fixed and floating flags go through this
 * class's ApplyOnPanel to the images registered in InitDict. Dump position, load level and pitch
 * are written as formatted text.
 */
using TMPro;
using UnityEngine.UI;
using TellaDor.Services.Telemetry;

namespace TellaDor.HUD
{
    public class HCOM_PI_DP_PerformanceInfo : GenericPanelHandlerPI
    {
        private HDES_PI_DP_PerformanceInfo _descriptor;
        /// <summary>
        /// Because these fields start at -10, the first reading counts as a change unless it is
        /// exactly -10, so the texts fill in at once. The flag fields start at 0, so a first
        /// reading of 0 leaves their images untouched.
        /// </summary>
        private float tolvaDegreesValue = -10f;
        private float groundInclinationValue = -10f;
        private float tolvaLoadValue = -10f;
        private float floatImage = 0;
        private float lockValue;
        private float upValue;
        private float downValue;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_PI_DP_PerformanceInfo)descriptor;
            base.InitializeComponent(screen, descriptor);
            Initialized = true;
        }

        protected override void InitDict()
        {
            if (_descriptor.lockImage != null)
            {
                AddSprite(TelemetryId.DumpFixed, _descriptor.lockImage);
            }

            if (_descriptor.floatImage != null)
            {
                AddSprite(TelemetryId.FloatingMode, _descriptor.floatImage);
            }

            if (_descriptor.upImage != null)
            {
                AddSprite(TelemetryId.DumpUp, _descriptor.upImage);
            }

            if (_descriptor.downImage != null)
            {
                AddSprite(TelemetryId.DumpDown, _descriptor.downImage);
            }
        }

        /// <summary>
        /// Only polls telemetry; base.Update is not called here.
        /// </summary>
        protected override void Update()
        {
            CheckValues();
        }

        /// <summary>
        /// Converts the reading to a bool with ParseDataToT and sets every image registered under
        /// id to it; an id with no registered images is ignored.
        /// </summary>
        protected override void ApplyOnPanel(TelemetryId id, float value)
        {
            var state = (bool)ParseDataToT(value, typeof(bool));

            if (!sprites.ContainsKey(id)) return;

            foreach (var img in sprites[id])
            {
                SetActive(img, state);
            }
        }

        private void CheckValues()
        {
            float telemValue;

            if (_telemetryService.TryGetValue(TelemetryId.DumpUp, out telemValue))
            {
                if (_descriptor.upImage != null)
                {
                    if (telemValue != upValue)
                    {
                        upValue = telemValue;
                        ApplyOnPanel(TelemetryId.DumpUp, upValue);
                    }
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.DumpDown, out telemValue))
            {
                if (_descriptor.downImage != null)
                {
                    if (telemValue != downValue)
                    {
                        downValue = telemValue;
                        ApplyOnPanel(TelemetryId.DumpDown, downValue);
                    }
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.DumpFixed, out telemValue))
            {
                if (_descriptor.lockImage != null)
                {
                    if (telemValue != lockValue)
                    {
                        lockValue = telemValue;
                        ApplyOnPanel(TelemetryId.DumpFixed, lockValue);
                    }
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.DumpPosition, out telemValue))
            {
                if (_descriptor.tolvaDegreesText != null)
                {
                    if (telemValue != tolvaDegreesValue)
                    {
                        tolvaDegreesValue = telemValue;
                        // The position reading is multiplied by 57 and shown with two decimals and
                        // a degree sign, so 0.5 reads "28.50º".
                        _descriptor.tolvaDegreesText.text = (tolvaDegreesValue * 57f).ToString("F2") + "º";
                    }
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.FloatingMode, out telemValue))
            {
                if (_descriptor.floatImage != null)
                {
                    if (telemValue != floatImage)
                    {
                        floatImage = telemValue;
                        ApplyOnPanel(TelemetryId.FloatingMode, floatImage);
                    }
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.LoadLevel, out telemValue))
            {
                if (telemValue != tolvaLoadValue)
                {
                    tolvaLoadValue = telemValue;
                    // Shown as a percentage of the reading: 0.734 becomes "LOADED 73.40%".
                    _descriptor.tolvaLoadText.text = "LOADED " + (tolvaLoadValue * 100f).ToString("F2") + "%";
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.Pitching, out telemValue))
            {
                if (telemValue != groundInclinationValue)
                {
                    groundInclinationValue = telemValue;
                    // Pitching is shown unscaled with two decimals and a percent sign: 3.456
                    // becomes "3.46%".
                    _descriptor.groundInclinationText.text = groundInclinationValue.ToString("F2") + "%";
                }
            }
        }
    }
}
