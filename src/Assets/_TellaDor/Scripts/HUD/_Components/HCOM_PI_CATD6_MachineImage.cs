/*
 * Animates a machine diagram by rotating two UI images about the Z axis to follow ripper and blade
 * lift telemetry once the vehicle service is ready. A rotation changes only when its reading
 * differs from the cached angle.
 */
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using VehicleDynamics;
using UnityEngine;
using Zenject;

namespace TellaDor.HUD {
    public class HCOM_PI_CATD6_MachineImage : GenericPanelHandlerPI {
        private HDES_PI_CATD6_MachineImage _descriptor;
        [Inject]
        private IVehicleService _vehicleService;
        /// <summary>
        /// Starting at 100 makes any first reading other than exactly 100 count as a change.
        /// </summary>
        private float _ripper = 100;
        private float _blade = 100;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor) {
            _descriptor = (HDES_PI_CATD6_MachineImage) descriptor;
            base.InitializeComponent(screen, descriptor);
            if (_vehicleService.IsServiceReady) {
                Initialized = true;
            } else {
                _vehicleService.OnServiceReady += VehicleServiceOnServiceReady;
            }
        }

        private void VehicleServiceOnServiceReady(IService service) {
            Initialized = true;
        }

        protected override void Update() {
            if (!Initialized) return;
            base.Update();
            CheckValues();
        }

        private void CheckValues() {
            if (_telemetryService.TryGetValue(TelemetryId.RipperLift, out var value)
                && _descriptor.backImage != null) {
                if (!_ripper.Equals(value)) {
                    _ripper = value;
                    _descriptor.backImage.rectTransform.localEulerAngles = new Vector3(0, 0, _ripper);
                }
            }
            if (_telemetryService.TryGetValue(TelemetryId.BladeLift, out var value2)
                && _descriptor.armImage != null) {
                if (!_blade.Equals(value2)) {
                    _blade = value2;
                    // Blade rotation is negated, so a BladeLift of 15 turns the image to -15
                    // degrees around Z.
                    _descriptor.armImage.rectTransform.localEulerAngles = new Vector3(0, 0, -_blade);
                }
            }
        }
    }
}
