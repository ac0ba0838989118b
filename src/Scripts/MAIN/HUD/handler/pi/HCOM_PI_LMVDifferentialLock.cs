/*
 * Drives a differential-lock panel that checks the dashboard switch before the locks each frame. A
 * change of the switch shows or hides the three icons through ApplyOnPanel. A switch value of 0
 * also zeroes the cached lock states and hides the lock images directly. Lock states are read only
 * while the switch is 1, but the three lock input values are mirrored onto UI toggles every frame
 * whatever the switch reads. Every value is cached in the fields below and acted on only when it
 * differs.
 */
using TellaDor.Services.Telemetry;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HCOM_PI_LMVDifferentialLock : GenericPanelHandlerPI
    {
        private HDES_PI_LMVDifferentialLock _descriptor;

        /// <summary>
        /// Displayed lock states, always 0 or 1, reset to 0 when the switch goes off.
        /// </summary>
        private float _diffLockLong = 0;
        private float _diffLockForward = 0;
        private float _diffLockRear = 0;

        private float _diffLockLongToggle = 0;
        private float _diffLockForwardToggle = 0;
        private float _diffLockRearToggle = 0;

        /// <summary>
        /// Last dashboard switch reading, updated in every frame where it is present.
        /// </summary>
        private float _keyActiveValue = 0;


        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_PI_LMVDifferentialLock) descriptor;
            base.InitializeComponent(screen, descriptor);
            Initialized = true;
        }

        #region GPH

        /// <summary>
        /// All three icons share the DashboardSwitch id, so they are always shown or hidden
        /// together.
        /// </summary>
        protected override void InitDict()
        {
            if (_descriptor.DiffLockLongImage != null)
            {
                AddSprite(TelemetryId.DiffLockLong, _descriptor.DiffLockLongImage);
            }

            if (_descriptor.DiffLockForwardImage != null)
            {
                AddSprite(TelemetryId.DiffLockForward, _descriptor.DiffLockForwardImage);
            }

            if (_descriptor.DiffLockRearImage != null)
            {
                AddSprite(TelemetryId.DiffLockRear, _descriptor.DiffLockRearImage);
            }

            if (_descriptor.DiffLockLongIcon != null)
            {
                AddSprite(TelemetryId.DashboardSwitch, _descriptor.DiffLockLongIcon);
            }

            if (_descriptor.DiffLockForwardIcon != null)
            {
                AddSprite(TelemetryId.DashboardSwitch, _descriptor.DiffLockForwardIcon);
            }

            if (_descriptor.DiffLockRearIcon != null)
            {
                AddSprite(TelemetryId.DashboardSwitch, _descriptor.DiffLockRearIcon);
            }
        }

        #endregion

        protected override void Update()
        {
            if (!Initialized)
                return;

            float _value;

            if (_telemetryService.TryGetValue(TelemetryId.DashboardSwitch, out _value))
            {
                if (_value != _keyActiveValue)
                {
                    ApplyOnPanel(TelemetryId.DashboardSwitch, _value);
                    // Zeroing the caches here means that when the switch returns to 1, any lock
                    // still reading 1 differs from 0 and is shown again by CheckValues.
                    if (_value == 0)
                    {
                        _diffLockForward = 0;
                        _diffLockLong = 0;
                        _diffLockRear = 0;
                        SetActive(_descriptor.DiffLockForwardImage, false);
                        SetActive(_descriptor.DiffLockLongImage, false);
                        SetActive(_descriptor.DiffLockRearImage, false);
                    }
                }

                _keyActiveValue = _value;
                if (_keyActiveValue == 1)
                {
                    CheckValues();
                }
            }


            // Toggle inputs are not gated by the switch, so they keep following telemetry while it
            // is off.
            if (_telemetryService.TryGetValue(TelemetryId.ForwardLockInput, out _value))
            {
                if (_value != _diffLockForwardToggle)
                {
                    _diffLockForwardToggle = _value;
                    SetTelemetryParam(_descriptor.DiffLockForwardToogle, _diffLockForwardToggle);
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.LongLockInput, out _value))
            {
                if (_value != _diffLockLongToggle)
                {
                    _diffLockLongToggle = _value;
                    SetTelemetryParam(_descriptor.DiffLockLongToogle, _diffLockLongToggle);
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.RearLockInput, out _value))
            {
                if (_value != _diffLockRearToggle)
                {
                    _diffLockRearToggle = _value;
                    SetTelemetryParam(_descriptor.DiffLockRearToogle, _diffLockRearToggle);
                }
            }
        }


        #region APPLY

        /// <summary>
        /// Converts the value to a bool through ParseDataToT and applies it to every image stored
        /// under the id. Ids with no entry are ignored.
        /// </summary>
        protected override void ApplyOnPanel(TelemetryId id, float value)
        {
            var state = (bool) ParseDataToT(value, typeof(bool));

            if (!sprites.ContainsKey(id))
            {
                return;
            }

            foreach (var img in sprites[id])
            {
                SetActive(img, state);
            }
        }

        #endregion

        #region CHECK

        private void CheckValues()
        {
            float value;

            if (_telemetryService.TryGetValue(TelemetryId.DiffLockForward, out value))
            {
                if (value != _diffLockForward)
                {
                    // CheckValues runs only after _keyActiveValue is set to 1, so this gate passes
                    // whenever the raw value is 1, and any other raw value is stored as 0.
                    // Example: a raw 0.5 stores 0 and hides the image; the next frame compares 0.5
                    // with 0 again and reapplies.
                    _diffLockForward = (value == 1.0f && _keyActiveValue == 1.0f) ? 1 : 0;
                    ApplyOnPanel(TelemetryId.DiffLockForward, _diffLockForward);
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.DiffLockLong, out value))
            {
                if (value != _diffLockLong)
                {
                    _diffLockLong = (value == 1.0f && _keyActiveValue == 1.0f) ? 1 : 0;
                    ApplyOnPanel(TelemetryId.DiffLockLong, _diffLockLong);
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.DiffLockRear, out value))
            {
                if (value != _diffLockRear)
                {
                    _diffLockRear = (value == 1.0f && _keyActiveValue == 1.0f) ? 1 : 0;
                    ApplyOnPanel(TelemetryId.DiffLockRear, _diffLockRear);
                }
            }
        }

        private void SetTelemetryParam(Toggle toggle, float data)
        {
            // Any nonzero value checks the toggle.
            toggle.isOn = data != 0;
        }

        #endregion
    }
}
