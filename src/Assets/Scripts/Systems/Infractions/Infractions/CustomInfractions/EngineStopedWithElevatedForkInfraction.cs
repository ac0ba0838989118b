/*
 * Flags switching the engine off while the forks are raised above a height threshold. Init
 * subscribes to ignition status changes, and each change to Off compares the lifter's LiftValue
 * with the threshold at that instant. Any status other than Off clears the infringing flag.
 */
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class EngineStopedWithElevatedForkInfraction : InfractionMonobehaviour
    {
        /// <summary>
        /// Compared with the lifter's LiftValue using a strict greater-than, so with 0.1 a lift of
        /// exactly 0.1 does not infringe but 0.11 does.
        /// </summary>
        public float ForkHeightThreshold = 0.1f;

        private VehicleDynamics.IIgnitionController _ignition;

        private VehicleDynamics.IVehicleService _vehicleService;

        private bool _isInfringing;

        private VehicleDynamics.ILifter _lifter;

        [Inject]
        private void Construct(VehicleDynamics.IVehicleService vehicleService)
        {
            _vehicleService = vehicleService;
            // Stays disabled until Init has resolved the lifter and ignition.
            enabled = false;
        }

        public override void Init()
        {

            var vehicle = _vehicleService.MainVehicle.Dynamics;

            _lifter = vehicle.GetInteriorComponent<VehicleDynamics.ILifter>();

            _ignition = vehicle.GetInteriorComponent<VehicleDynamics.IIgnitionController>();
            _ignition.OnStatusChanged += HandleOnKeyStatusChange;



            enabled = true;
            _initialized = true;
        }

        private void HandleOnKeyStatusChange(VehicleDynamics.IgnitionState newstatus)
        {
            if (newstatus == VehicleDynamics.IgnitionState.Off)
            {
                // If the forks are at or below the threshold when the engine stops, neither branch
                // runs and _isInfringing keeps whatever value it already had.
                if (_lifter.LiftValue > ForkHeightThreshold)
                {
                    _isInfringing = true;
                    FireInfractionEvent();
                    return;
                }
            }
            else
            {
                // Turning the key back to any other state clears the flag, so the next stop is
                // evaluated on its own.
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
                // The subscription exists only after Init, hence the guard.
                _ignition.OnStatusChanged -= HandleOnKeyStatusChange;
            }
            base.Dispose();
        }
    }
}
