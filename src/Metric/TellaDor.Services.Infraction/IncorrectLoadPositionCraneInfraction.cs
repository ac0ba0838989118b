/*
 * Fires an infraction each time the hook cargo controller reports a release attempt with a false
 * flag. Init subscribes and enables the component only when the main vehicle has an
 * IHookCargoController. Otherwise the component stays disabled and never reports.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class IncorrectLoadPositionCraneInfraction : InfractionMonobehaviour
    {
        private bool _isInfringing;
        private IHookCargoController _hookCargoController;
        private IVehicleService _vehicleService;

        [Inject]
        private void Construct(IVehicleService vehicleService)
        {
            enabled = false;
            _vehicleService = vehicleService;
        }

        public override void Init()
        {
            _hookCargoController = _vehicleService.MainVehicle.GetComponentInVehicle<IHookCargoController>();

            if (_hookCargoController != null)
            {
                _hookCargoController.OnCargoReleaseAttempt += IsCargoInDownloadZone;
                enabled = true;
                _initialized = true;
            }
        }

        private void IsCargoInDownloadZone(bool value)
        {
            // Only a false flag counts; releases reported with true pass without an event.
            if (!value)
            {
                FireInfractionEvent();
            }
        }

        public override bool IsInfringing()
        {
            return _isInfringing;
        }

        public override void Dispose()
        {
            // The null check is needed because Init leaves the controller null on vehicles that
            // have no hook cargo controller.
            if (_hookCargoController != null)
                _hookCargoController.OnCargoReleaseAttempt -= IsCargoInDownloadZone;
            StopAllCoroutines();
            base.Dispose();
        }
    }
}
