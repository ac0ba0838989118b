/*
 * Raises an infraction when the main vehicle's perception reports power-line entities. Init takes
 * the perception controller from the injected vehicle service and creates an edge filter whose
 * OnHigh event fires the infraction. Once Init has run, Update feeds the perception flag into that
 * filter each frame.
 */
using Perception;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class PowerLineCollisionInfraction : InfractionMonobehaviour
    {
        #region Public Fields

        #endregion Public Fields

        #region Private Fields

        private VehicleDynamics.IVehicleService vehicleService;
        private IVehiclePerceptionController _vehiclePerception;
        private FilteredSignalEdge flankedPowerLineCollision;
        private Vector2 vector = new Vector2(0, 180f);

        #endregion Private Fields

        #region Private Methods

        [Inject]
        private void Inject(VehicleDynamics.IVehicleService vehicleService)
        {
            this.vehicleService = vehicleService;
        }

        #endregion Private Methods

        #region IInfractionTipo Members

        public override void Init()
        {
            _vehiclePerception = vehicleService.MainVehicle.PerceptionController;

            flankedPowerLineCollision = new FilteredSignalEdge(0.1f, 0.1f);
            flankedPowerLineCollision.OnHigh += OnPowerLineCollisionDetected;
            _initialized = true;
        }

        private void OnPowerLineCollisionDetected()
        {
            FireInfractionEvent();
        }

        private void Update()
        {
            if (!_initialized)
            {
                return;
            }

            // The perception flag is passed straight through, with no extra speed or distance
            // condition.
            bool collisionDetected = _vehiclePerception.HasPowerLineEntities;

            flankedPowerLineCollision.Update(collisionDetected);
        }

        public override bool IsInfringing()
        {
            // The filter is null until Init runs, so querying before initialization returns false.
            return flankedPowerLineCollision != null ? flankedPowerLineCollision.RawSignal : false;
        }

        public override void Dispose()
        {
            // Unsubscribing is skipped when Init never created the filter.
            if (_initialized)
            {
                flankedPowerLineCollision.OnHigh -= OnPowerLineCollisionDetected;
            }

            base.Dispose();
        }

        #endregion IInfractionTipo Members
    }
}
