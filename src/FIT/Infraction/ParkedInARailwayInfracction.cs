/*
 * Raises an infraction when the main vehicle sits on a railway with the handbrake on and is almost
 * stopped. Init caches the vehicle's input, perception and rigidbody from the injected vehicle
 * service. It also wires an edge filter whose OnHigh event fires the infraction. Each Update
 * combines the three readings into one boolean that it feeds to that filter. Inject must run
 * before Init, and Update does nothing until Init has set _initialized.
 */
using UnityEngine;
using Zenject;
using VehicleDynamics;
using Perception;

namespace TellaDor.Services.Infraction
{
    public class ParkedInARailwayInfracction : InfractionMonobehaviour
    {
        #region Private Fields

        private IVehicleService _vehicleService;
        private FilteredSignalEdge _flankedStoppedInARailway;
        private IVehicleInput _input;
        private IVehiclePerceptionController _vehiclePerception;
        private IVehicleRigidbody _vehiclePhysics;

        #endregion Private Fields

        #region Private Methods

        [Inject]
        private void Inject(IVehicleService vehicleService)
        {
            _vehicleService = vehicleService;
        }

        #endregion Private Methods

        #region IInfractionTipo Members

        public override void Init()
        {
            IVehicle query = _vehicleService.MainVehicle.Dynamics;

            _input = query.GetInteriorComponent<IVehicleInput>();

            _vehiclePerception = _vehicleService.MainVehicle.PerceptionController;

            _vehiclePhysics = query.VehicleRigidbody;

            _flankedStoppedInARailway = new FilteredSignalEdge(0.1f, 0.1f);
            _flankedStoppedInARailway.OnHigh += OnStoppedInARailwayDetected;
            _initialized = true;
        }

        private void OnStoppedInARailwayDetected()
        {
            FireInfractionEvent();
        }

        private void Update()
        {
            if (!_initialized)
            {
                return;
            }

            bool isHandBrakeActive = _input.IsHandbrake();
            bool isInARailway = _vehiclePerception.InARailway;
            // Below 2 km/h the vehicle counts as stationary; 1.5 km/h passes, 2.0 does not.
            bool isVehicleStationary = _vehiclePhysics.SpeedInKilometersPerHour() < 2f;

            // All three conditions must hold in the same frame, so releasing the handbrake alone
            // makes the sample false.
            _flankedStoppedInARailway.Update(isHandBrakeActive && isInARailway && isVehicleStationary);
        }

        public override bool IsInfringing()
        {
            // The filter is null before Init, so this reports false instead of throwing.
            return _flankedStoppedInARailway != null ? _flankedStoppedInARailway.RawSignal : false;
        }

        public override void Dispose()
        {
            // The guard skips unsubscribing when Init never ran, because the filter would still be
            // null.
            if (_initialized)
            {
                _flankedStoppedInARailway.OnHigh -= OnStoppedInARailwayDetected;
            }

            base.Dispose();
        }

        #endregion IInfractionTipo Members
    }
}
