/*
 * Raises an infraction when the pickup drives faster than 50 km/h with chains active. Inject
 * disables the component. Init fetches the UserVehiclePickup and the rigidbody, creates an edge
 * filter whose OnHigh event fires the infraction, and enables the component. Update feeds the
 * filter each frame.
 */
using UnityEngine;
using Zenject;
using Perception;
using VehicleDynamics;
using TellaDor.Vehicles;

namespace TellaDor.Services.Infraction
{
    public class SpeedWithChainsInfraction : InfractionMonobehaviour
    {
        #region Private Fields

        private IVehicleService vehicleService;

        private FilteredSignalEdge flankedChains;

        private UserVehiclePickup userVehicle;
        private IVehicleRigidbody vehicleRigidbody;

        #endregion Private Fields

        #region Private Methods

        [Inject]
        private void Inject(IVehicleService vehicleService)
        {
            this.vehicleService = vehicleService;
            enabled = false;
        }
        #endregion Private Methods

        #region IInfractionTipo Members

        public override void Init()
        {
            userVehicle = vehicleService.MainVehicle.GetComponentInVehicle<UserVehiclePickup>();
            vehicleRigidbody = vehicleService.MainVehicle.Dynamics.VehicleRigidbody;
            flankedChains = new FilteredSignalEdge(0.1f, 0.1f);
            flankedChains.OnHigh += OnChains;
            enabled = true;
            _initialized = true;
        }

        private void Update()
        {
            if (!_initialized)
            {
                return;
            }

            // Example: chains on at 55 km/h qualifies; exactly 50 km/h, or chains off, does not.
            // Speed is not made absolute here.
            bool chainsDetected = userVehicle.activeChains && vehicleRigidbody.SpeedInKilometersPerHour() > 50;

            flankedChains.Update(chainsDetected);
        }

        private void OnChains()
        {
            FireInfractionEvent();
        }

        public override bool IsInfringing()
        {
            // Returns false before Init, while the filter is still null.
            return flankedChains != null ? flankedChains.RawSignal : false;
        }

        public override void Dispose()
        {
            if (_initialized)
            {
                // Only when Init ran, since the filter is created there.
                flankedChains.OnHigh -= OnChains;
            }
            base.Dispose();
        }

        #endregion IInfractionTipo Members
    }
}
