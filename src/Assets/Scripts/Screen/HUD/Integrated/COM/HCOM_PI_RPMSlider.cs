/*
 * Drives the RPM slider and its numeric label from the RPM telemetry reading, polled each frame
 * once InitializeComponent has cast the descriptor and set Initialized. The UI changes only when
 * the reading differs from the cached rpmValue, so a first reading of 0 leaves both as authored.
 */
using UnityEngine;
using DG.Tweening;
using TellaDor.Services.Telemetry;

namespace TellaDor.HUD
{
    /// <summary>
    /// Component responsible for animate the UI RPM Slider for all the Instructor program cabins.
    /// </summary>
    public class HCOM_PI_RPMSlider : GenericPanelHandlerPI
    {
        private HDES_PI_RPMSlider _descriptor;

        private float rpmValue = 0f;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_PI_RPMSlider)descriptor;

            base.InitializeComponent(screen, descriptor);

            Initialized = true;
        }

        protected override void Update()
        {
            if (Initialized)
            {
                    CheckValues();
            }
        }

        private void CheckValues()
        {
            float value;

            if (_telemetryService.TryGetValue(TelemetryId.RPM, out value) && ObjectUtil.IsNotNull(_descriptor.rpmSlider) &&
                value != rpmValue)
            {
                rpmValue = value;

                // A zero reading puts the slider at 1 while the label still prints "0"; a reading
                // of 1450.6 sets the slider to 1450.6 and the label to "1451", since F0 rounds.
                if (value == 0)
                    _descriptor.rpmSlider.value = 1f;
                else
                    _descriptor.rpmSlider.value = rpmValue;

                _descriptor.rpmValue.text = rpmValue.ToString("F0");
            }
        }
    }
}
