/*
 * Tilts two machine images from telemetry: the back image follows RipperLift and the bucket image
 * follows MotograderMolboardTipPosition. Each image is updated only when its reading changes and
 * only after the vehicle service is ready.
 */
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_PI_140_MachineImage : GenericPanelHandlerPI
    {
        private HDES_PI_140_MachineImage _descriptor;
        /// <summary>
        /// Both start at 100, so any first reading other than exactly 100 is applied.
        /// </summary>
        private float _ripper = 100f;
        private float _blade = 100f;

        [Inject]
        private IVehicleService _vehicleService;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_PI_140_MachineImage)descriptor;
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

        protected override void Update()
        {
            if (!Initialized)
            {
                return;
            }

            base.Update();
            CheckValues();
        }

        private void CheckValues()
        {
            float value;

            if (_telemetryService.TryGetValue(TelemetryId.RipperLift, out value) &&
                _descriptor.backImage != null)
            {
                if (_ripper != value)
                {
                    _ripper = value;
                    // Negative readings are scaled by 0.7 before negating: -20 gives 14 degrees,
                    // while a positive 30 gives -30.
                    if (_ripper < 0)
                    {
                        _descriptor.backImage.rectTransform.localEulerAngles = new Vector3(0, 0, -_ripper * 0.7f);
                    }
                    else
                    {
                        _descriptor.backImage.rectTransform.localEulerAngles = new Vector3(0, 0, -_ripper);
                    }
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.MotograderMolboardTipPosition, out value) &&
                _descriptor.bucketImage != null)
            {
                if (_blade != value)
                {
                    _blade = value;
                    // The reading is used as the z angle without scaling.
                    _descriptor.bucketImage.rectTransform.localEulerAngles = new Vector3(0, 0, _blade);
                }
            }
        }
    }
}
