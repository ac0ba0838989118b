/*
 * Raises a crane overload infraction whenever the hook cargo controller reports CurrentLoadPercent
 * at or above loadPercentThreshold. Each hit fires once, sets _isInfringing and starts an
 * infractionTimeCooldown-second realtime cooldown during which Update does nothing. A load that
 * stays above the threshold therefore fires again each time the cooldown ends. For example, a
 * steady 96% against 95 fires about every 5 s.
 */
using System.Collections;
using UnityEngine;
using Zenject;
using VehicleDynamics;

namespace TellaDor.Services.Infraction
{
    /// <summary>
    /// Used to caused an infraction when the loadPercent of the crane is equal or greater than the threshold.
    /// </summary>
    public class CraneOverloadInfraction : InfractionMonobehaviour
    {
        public int infractionTimeCooldown = 5;
        public float loadPercentThreshold = 95f;
        private bool _isInfringing = false;
        private bool _isCooldown = false;
        private IHookCargoController _hookCargoController;
        private IVehicleService _vehicleService;

        [Inject]
        private void Construct(IVehicleService vehicleService)
        {
            // The component stays disabled until Init finds the controller, so Update never runs
            // against a null reference.
            enabled = false;
            _vehicleService = vehicleService;
        }

        public override void Init()
        {
            _hookCargoController = _vehicleService.MainVehicle.GetComponentInVehicle<IHookCargoController>();

            if(_hookCargoController != null)
            {
                enabled = true;
                _initialized = true;
            }
        }

        private void Update()
        {
            if (!_initialized || _isCooldown)
            {
                return;
            }

            if (_hookCargoController.CurrentLoadPercent >= loadPercentThreshold)
            {
                _isInfringing = true;
                FireInfractionEvent();
                StartCoroutine(StartCoolDownTimer());
            }
        }
        private IEnumerator StartCoolDownTimer() {
            _isCooldown = true;

            // The int cooldown is converted to float seconds of real time.
            yield return new WaitForSecondsRealtime(infractionTimeCooldown);

            _isInfringing = false;
            _isCooldown = false;
        }
        public override bool IsInfringing()
        {
            return _isInfringing;
        }

        public override void Dispose()
        {
            // Stops a running cooldown so it cannot reset the flags after disposal.
            StopAllCoroutines();
            base.Dispose();
        }
    }
}
