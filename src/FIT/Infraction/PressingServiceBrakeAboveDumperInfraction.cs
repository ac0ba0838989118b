/*
 * Raises an infraction when a dumper's service brake is pressed harder than BrakePercent while the
 * vehicle moves faster than AllowedSpeed. Construct disables the component so Unity does not call
 * Update. Init fetches the brake and sensor components and re-enables it. Update keeps
 * _isInfringing as a latch: the event fires once when the condition becomes true and can fire
 * again only after the condition has gone false.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class PressingServiceBrakeAboveDumperInfraction : InfractionMonobehaviour
    {
        #region Public Fields

        /// <summary>
        /// Speed threshold in km/h, compared strictly, so exactly 5 km/h is not over it.
        /// </summary>
        public float AllowedSpeed = 5;
        /// <summary>
        /// Brake fraction threshold; with 0.8, a reading of 0.9 qualifies and 0.8 does not.
        /// </summary>
        public float BrakePercent = 0.8f;

        #endregion Public Fields

        #region Private Fields

        private bool _isInfringing = false;
        private IDumperBrakes _dumperBrakes;
        private VehicleDynamics.Sensor.ISensorController _sensorController;
        private IVehicleService _vehicleService;

        #endregion Private Fields

        #region Private Methods

        [Inject]
        private void Construct(IVehicleService vehicleService)
        {
            _vehicleService = vehicleService;
            enabled = false;
        }

        #endregion Private Methods

        #region IInfractionTipo Members

        public override void Init()
        {
            _dumperBrakes = _vehicleService.MainVehicle.GetComponentInVehicle<IDumperBrakes>();
            _sensorController = _vehicleService.MainVehicle.GetComponentInVehicle<VehicleDynamics.Sensor.ISensorController>();
            enabled = true;
            _initialized = true;
        }

        public override bool IsInfringing()
        {
            return _isInfringing;
        }

        private void Update()
        {
            if (!_initialized)
            {
                return;
            }
            if (_dumperBrakes.ServiceBrake > BrakePercent && _sensorController.SpeedInKmPerHour > AllowedSpeed)
            {
                // Example: braking at 0.9 and 10 km/h for many frames fires one event; easing to
                // 0.5 clears the latch, so the next hard press fires again.
                if (!_isInfringing)
                {
                    _isInfringing = true;
                    FireInfractionEvent();
                }
            }
            else
            {
                _isInfringing = false;
            }
        }

        public override void Dispose()
        {
            StopAllCoroutines();
            base.Dispose();
        }

        #endregion IInfractionTipo Members
    }
}
