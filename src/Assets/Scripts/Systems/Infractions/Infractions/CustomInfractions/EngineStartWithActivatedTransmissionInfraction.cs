/*
 * Flags starting the engine while the gearbox reports a gear other than 0. The check is
 * event-driven rather than polled: Init subscribes to the ignition controller's status changes,
 * and the handler reads the gear only at those moments. The infringing flag stays set until the
 * ignition reports a status other than Ignite or On.
 */
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class EngineStartWithActivatedTransmissionInfraction : InfractionMonobehaviour
    {
        private VehicleDynamics.IGearbox _gearbox;

        private VehicleDynamics.IIgnitionController _ignition;

        private VehicleDynamics.IVehicleService _vehicleService;

        private bool _isInfringing;

        [Inject]
        private void Construct(VehicleDynamics.IVehicleService vehicleService)
        {
            _vehicleService = vehicleService;
            // Stays disabled until Init has resolved the gearbox and ignition and subscribed to
            // ignition changes.
            enabled = false;
        }

        public override void Init()
        {

            var vehicle = _vehicleService.MainVehicle.Dynamics;

            _gearbox = vehicle.GetInteriorComponent<VehicleDynamics.IGearbox>();

            _ignition = vehicle.GetInteriorComponent<VehicleDynamics.IIgnitionController>();
            _ignition.OnStatusChanged += HandleOnKeyStatusChange;

            enabled = true;
            _initialized = true;
        }

        private void HandleOnKeyStatusChange(VehicleDynamics.IgnitionState newstatus)
        {
            // If the controller reports both Ignite and then On while a gear is engaged, each
            // report raises the event. If the gear is 0 at that moment, neither branch runs and
            // _isInfringing keeps its previous value.
            if (newstatus == VehicleDynamics.IgnitionState.Ignite || newstatus == VehicleDynamics.IgnitionState.On)
            {
                if (_gearbox.Gear() != 0)
                {
                    _isInfringing = true;
                    FireInfractionEvent();
                    return;
                }
            }
            else
            {
                // Any other status, such as Off, clears the flag, so a new start attempt is judged
                // afresh.
                _isInfringing = false;
            }
        }

        public override bool IsInfringing()
        {
            return _isInfringing;
        }

        public override void Dispose()
        {
            if (_initialized)
            {
                // _ignition is assigned and subscribed only in Init, hence the guard.
                _ignition.OnStatusChanged -= HandleOnKeyStatusChange;
            }
            base.Dispose();
        }
    }
}
