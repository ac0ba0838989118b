/*
 * Handles the indicator icons of this panel, of which only the locked-throttle icon follows
 * telemetry. Update polls Key1On and LockedThrottle, combines them into a 0 or 1 value, and passes
 * it to ApplyOnPanel only when it changes. DisplayIndicators and ForceDisplayIndicators,
 * overridden from the base handler, set the visibility of the whole icon set.
 */
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_PI_140_Icons : GenericPanelHandlerPI
    {
        private HDES_PI_140_Icons _descriptor;

        /// <summary>
        /// lockedThrottle starts at -2, which the 0-or-1 result in CheckValues never equals, so the
        /// first check always applies the icon state; _key1On uses the same starting value.
        /// </summary>
        private float lockedThrottle = -2f;
        private float _key1On = -2f;

        [Inject]
        private IVehicleService _vehicleService;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_PI_140_Icons)descriptor;
            
            base.InitializeComponent(screen, descriptor);

            if (_vehicleService.IsServiceReady)
            {
                Initialized = true;
            }
            else
            {
                _vehicleService.OnServiceReady += VehicleServiceOnServiceReady;
            }
        }

        private void VehicleServiceOnServiceReady(IService service)
        {
            Initialized = true;
        }

        /// <summary>
        /// Registers only the locked-throttle image with its telemetry ID, and only if the
        /// descriptor provides it.
        /// </summary>
        protected override void InitDict()
        {
            if (_descriptor.lockedThrottleImage != null)
            {
                AddSprite(TelemetryId.LockedThrottle, _descriptor.lockedThrottleImage);
            }
        }

        /// <summary>
        /// Every icon is hidden here except the locked-throttle one, whose visibility comes from
        /// GetValue&lt;bool&gt; for LockedThrottle with state passed along.
        /// </summary>
        protected override void DisplayIndicators(bool state)
        {
            if (_descriptor.sistImplementoImage != null)
            {
                SetActive(_descriptor.sistImplementoImage, false);
            }

            if (_descriptor.steeringWheelImage != null)
            {
                SetActive(_descriptor.steeringWheelImage, false);
            }

            if (_descriptor.libreHojaLeftImage != null)
            {
                SetActive(_descriptor.libreHojaLeftImage, false);
            }

            if (_descriptor.libreHojaRightImage != null)
            {
                SetActive(_descriptor.libreHojaRightImage, false);
            }

            if (_descriptor.secondaryDirectionImage != null)
            {
                SetActive(_descriptor.secondaryDirectionImage, false);
            }

            if (_descriptor.diffLockImage != null)
            {
                SetActive(_descriptor.diffLockImage, false);
            }

            if (_descriptor.lockedThrottleImage != null)
            {
                SetActive(_descriptor.lockedThrottleImage, GetValue<bool>(TelemetryId.LockedThrottle, state));
            }

            if (_descriptor.serviceBrakeImage != null)
            {
                SetActive(_descriptor.serviceBrakeImage, false);
            }
        }

        /// <summary>
        /// Unlike DisplayIndicators, every icon that is present is set to state, including the
        /// locked-throttle one.
        /// </summary>
        protected override void ForceDisplayIndicators(bool state)
        {
            if (_descriptor.sistImplementoImage != null)
            {
                SetActive(_descriptor.sistImplementoImage, state);
            }

            if (_descriptor.steeringWheelImage != null)
            {
                SetActive(_descriptor.steeringWheelImage, state);
            }

            if (_descriptor.libreHojaLeftImage != null)
            {
                SetActive(_descriptor.libreHojaLeftImage, state);
            }

            if (_descriptor.libreHojaRightImage != null)
            {
                SetActive(_descriptor.libreHojaRightImage, state);
            }

            if (_descriptor.secondaryDirectionImage != null)
            {
                SetActive(_descriptor.secondaryDirectionImage, state);
            }

            if (_descriptor.diffLockImage != null)
            {
                SetActive(_descriptor.diffLockImage, state);
            }

            if (_descriptor.lockedThrottleImage != null)
            {
                SetActive(_descriptor.lockedThrottleImage, state);
            }

            if (_descriptor.serviceBrakeImage != null)
            {
                SetActive(_descriptor.serviceBrakeImage, state);
            }
        }

        /// <summary>
        /// This Update does not check Initialized, so polling runs from the first frame.
        /// </summary>
        protected override void Update()
        {
            base.Update();
            CheckValues();
        }

        private void CheckValues()
        {
            float value;

            // Caches the key reading, which gates the locked-throttle result below.
            if (_telemetryService.TryGetValue(TelemetryId.Key1On, out value) && value != _key1On)
            {
                _key1On = value;
            }

            // The icon value is 1 only when both LockedThrottle and Key1On read exactly 1; for
            // example, LockedThrottle 1 with Key1On 0 yields 0. ApplyOnPanel is called only when
            // that result changes.
            if (ObjectUtil.IsNotNull(_descriptor.lockedThrottleImage) &&
                _telemetryService.TryGetValue(TelemetryId.LockedThrottle, out value) &&
                ((value == 1f && _key1On == 1f) ? 1f : 0f) != lockedThrottle)
            {
                lockedThrottle = (value == 1f && _key1On == 1f) ? 1f : 0f;
                ApplyOnPanel(TelemetryId.LockedThrottle, lockedThrottle);
            }
        }
    }
}
