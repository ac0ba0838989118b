/*
 * Fires an infraction each time the main vehicle's perception controller reports a cone collision.
 * OnCollision calls the fire path directly once Init has run. A FilteredSignalEdge with 0.1 s
 * timings is also wired to the same handler, and IsInfringing reports its raw signal. Dispose
 * detaches both subscriptions, guarding each separately so a partial Init can still be torn down.
 */
using Perception;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class ConeCollisionInfraction : InfractionMonobehaviour
    {
        private IVehicleService vehicleService;
        private IVehiclePerceptionController _vehiclePerception;
        private FilteredSignalEdge flankedConeCollision;

        [Inject]
        private void Inject(IVehicleService vehicleService)
        {
            this.vehicleService = vehicleService;
        }

        public override void Init()
        {
            _vehiclePerception = vehicleService.MainVehicle.PerceptionController;
            _vehiclePerception.OnConeCollision += OnCollision;
            flankedConeCollision = new FilteredSignalEdge(0.1f, 0.1f);
            flankedConeCollision.OnHigh += OnConeCollisionDetected;
            _initialized = true;
        }
        private void OnConeCollisionDetected()
        {
            FireInfractionEvent();
        }

        private void OnCollision()
        {
            // Perception events that arrive before Init finishes are ignored.
            if (!_initialized)
            {
                return;
            }
            OnConeCollisionDetected();
        }

        public override bool IsInfringing()
        {
            return flankedConeCollision != null && flankedConeCollision.RawSignal;
        }

        public override void Dispose()
        {
            if (_initialized)
            {
                flankedConeCollision.OnHigh -= OnConeCollisionDetected;
            }
            if (ObjectUtil.IsNotNull(_vehiclePerception))
            {
                _vehiclePerception.OnConeCollision -= OnCollision;
            }
            base.Dispose();
        }
    }
}
