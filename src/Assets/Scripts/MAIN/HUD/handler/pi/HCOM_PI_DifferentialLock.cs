/*
 * Drives a differential-lock panel from telemetry each frame. Update polls the forward,
 * longitudinal and rear lock states, their three input values and the dashboard switch, and acts
 * only when a reading differs from its cached copy in the fields below. Lock states go through
 * ApplyOnPanel, which shows or hides the images InitDict registered under that id. Input values
 * set Unity UI toggles. The dashboard switch is read last, so the lock checks in a frame use the
 * switch value from the previous frame, and turning the switch off clears the cached lock states.
 */
using TellaDor.Services.Telemetry;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HCOM_PI_DifferentialLock : GenericPanelHandlerPI
    {
        private HDES_PI_DifferentialLock _descriptor;

        /// <summary>
        /// Cached displayed lock states, always 0 or 1. A raw 1 is stored as 1 only while
        /// _keyActiveValue is 1.
        /// </summary>
        private float _diffLockLong = 0;
        private float _diffLockForward = 0;
        private float _diffLockRear = 0;

        /// <summary>
        /// Last input values pushed to the toggles, stored as received, so any nonzero value means
        /// on.
        /// </summary>
        private float _diffLockLongToggle = 0;
        private float _diffLockForwardToggle = 0;
        private float _diffLockRearToggle = 0;

        /// <summary>
        /// Last dashboard switch reading. It gates the lock images and shows or hides the three
        /// icons.
        /// </summary>
        private float _keyActiveValue = 0;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_PI_DifferentialLock) descriptor;
            base.InitializeComponent(screen, descriptor);
            Initialized = true;
        }

        #region GPH

        /// <summary>
        /// Images are keyed by the lock id they reflect, while all three icons share the
        /// DashboardSwitch id, so one ApplyOnPanel call for that id reaches every icon registered.
        /// A null descriptor reference is skipped and never registered.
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
            base.Update();
            CheckValues();
        }


        protected override void OnEngineRunning(bool isEngineRunning)
        {
            IsEngineRunning = isEngineRunning;
        }

        protected override void OnIgnitionKey(int keyState)
        {
            KeyState = keyState;
        }


        #region APPLY

        /// <summary>
        /// Converts the value to a bool through ParseDataToT and sets every image stored under the
        /// id to that state. An id with no registered images does nothing.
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
                    // While the switch is not 1, a raw 1 is stored as 0, so the next frame still
                    // sees 1 != 0 and reapplies the hidden state until the switch reaches 1.
                    // Example: raw 1 with switch 0 stores 0 and the image stays hidden.
                    _diffLockForward = (value == 1.0f && _keyActiveValue == 1.0f) ? 1 : 0;
                    ApplyOnPanel(TelemetryId.DiffLockForward, _diffLockForward);
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.ForwardLockInput, out value))
            {
                if (value != _diffLockForwardToggle)
                {
                    _diffLockForwardToggle = value;
                    SetTelemetryParam(_descriptor.DiffLockForwardToogle, _diffLockForwardToggle);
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

            if (_telemetryService.TryGetValue(TelemetryId.LongLockInput, out value))
            {
                if (value != _diffLockLongToggle)
                {
                    _diffLockLongToggle = value;
                    SetTelemetryParam(_descriptor.DiffLockLongToogle, _diffLockLongToggle);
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

            if (_telemetryService.TryGetValue(TelemetryId.RearLockInput, out value))
            {
                if (value != _diffLockRearToggle)
                {
                    _diffLockRearToggle = value;
                    SetTelemetryParam(_descriptor.DiffLockRearToogle, _diffLockRearToggle);
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.DashboardSwitch, out value))
            {
                if (value != _keyActiveValue)
                {
                    _keyActiveValue = value;
                    ApplyOnPanel(TelemetryId.DashboardSwitch, _keyActiveValue);
                    // Zeroing the caches does not touch the images here. On the next frame a raw
                    // lock value of 1 differs from the cached 0, is gated to 0 by the new switch
                    // value, and its image is hidden.
                    if (_keyActiveValue == 0)
                    {
                        _diffLockForward = 0;
                        _diffLockLong = 0;
                        _diffLockRear = 0;
                    }
                }
            }
        }

        private void SetTelemetryParam(Toggle toggle, float data)
        {
            // Any nonzero input counts as on, so 0.5 checks the toggle.
            toggle.isOn = data != 0;
        }
        #endregion
    }
}
