/*
 * Raises an infraction while a crane rotates with a hook load above zero and the crane engine at
 * 1600 rpm or more. After firing, it waits infractionTimeCooldown seconds before it can fire
 * again. Construct stores the vehicle service and disables the component. Init, which needs that
 * service, looks up the three crane components and enables the component only if all are found.
 * The cooldown coroutine shares _isCooldown and _isInfringing with Update.
 */
using System.Collections;
using UnityEngine;
using Zenject;
using VehicleDynamics;

namespace TellaDor.Services.Infraction
{
    public class SharpMovementWithLoadInfraction : InfractionMonobehaviour
    {
        #region Public Fields

        /// <summary>
        /// Cooldown length in whole seconds, measured in real time.
        /// </summary>
        public int infractionTimeCooldown = 5;

        #endregion Public Fields

        #region Private Fields

        private bool _isInfringing = false;
        private bool _isCooldown = false;
        private IVehicleService _vehicleService;
        private ICraneControlComponent _craneControlComponent;
        private IHookCargoController _hookCargoController;
        private ICraneEngineComponent _craneEngineComponent;

        #endregion Private Fields

        #region Private Methods

        #endregion Private Methods

        #region IInfractionTipo Members

        public override void Init()
        {
            _craneControlComponent = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<ICraneControlComponent>();
            _hookCargoController = _vehicleService.MainVehicle.GetComponentInVehicle<IHookCargoController>();
            _craneEngineComponent = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<ICraneEngineComponent>();

            // On a vehicle lacking any of these components the component stays disabled, so Update
            // never runs against a null reference.
            if (_craneControlComponent != null && _hookCargoController != null && _craneEngineComponent != null)
            {
                enabled = true;
                _initialized = true;
            }
        }

        [Inject]
        private void Construct(IVehicleService vehicleService)
        {
            enabled = false;
            _initialized = false;
            _vehicleService = vehicleService;
        }

        private void Update()
        {
            // There is no _initialized check here because Update only runs once Init has enabled
            // the component.
            if (_isCooldown)
            {
                return;
            }
            // Example: rotating with any load at 1600 rpm fires at once; held for 12 s with a 5 s
            // cooldown, it fires at about 0, 5 and 10 s.
            if (_craneControlComponent.IsCraneRotationActive && _hookCargoController.CurrentLoad > 0 && _craneEngineComponent.Rpm() >= 1600)
            {
                _isInfringing = true;
                FireInfractionEvent();
                StartCoroutine(StartCoolDownTimer());
            }
        }

        private IEnumerator StartCoolDownTimer()
        {
            _isCooldown = true;
            // Real-time wait, unaffected by Time.timeScale.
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
            StopAllCoroutines();
            base.Dispose();
        }

        #endregion IInfractionTipo Members
    }
}
