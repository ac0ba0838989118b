/*
 * Raises an infraction when the vehicle's absolute speed exceeds _maxSpeedAllowedOnAquaplaning
 * while an aquaplaning modifier is applied. Init registers OnVehicleReady with the vehicle
 * service, subscribes to environment configuration changes and evaluates the current configuration
 * at once. OnVehicleReady caches the rigidbody and creates an edge filter whose OnHigh event fires
 * the infraction. Update feeds that filter only while both _initialized and _aquaplaningEnabled
 * are true.
 */
using UnityEngine;
using Zenject;
using VehicleDynamics;
using Perception;
using TellaDor.Services.EnvironmentService;
using System.Linq;

namespace TellaDor.Services.Infraction
{
    public class SpeedLimitOnAquaplaning : InfractionMonobehaviour
    {
        #region Private Fields

        /// <summary>
        /// Limit in km/h, compared strictly against absolute speed.
        /// </summary>
        [SerializeField]
        private float _maxSpeedAllowedOnAquaplaning = 50f;

        private IEnvironmentService _environmentService;
        private IVehicleService _vehicleService;
        private IVehicleRigidbody _vehicleRigidbody;
        private FilteredSignalEdge _flankedSettedSpeedLimit;
        private bool _aquaplaningEnabled;

        #endregion Private Fields

        #region Private Methods

        [Inject]
        private void Inject(IVehicleService vehicleService, ITrafficService trafficService, IEnvironmentService environmentService)
        {
            // Disabled so that Update waits until OnVehicleReady has set the rigidbody reference
            // and the filter.
            enabled = false;
            _environmentService = environmentService;

            _vehicleService = vehicleService;
        }
        #endregion Private Methods

        #region IInfractionTipo Members

        public override bool IsInfringing()
        {
            return _flankedSettedSpeedLimit != null ? _flankedSettedSpeedLimit.RawSignal : false;
        }

        public override void Init()
        {
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
            _environmentService.OnEnvConfiguration += EnviroConfigHandler;
            // Seeds the flag from the configuration already applied instead of waiting for a
            // change.
            EnviroConfigHandler(_environmentService.EnvironmentConfig);
        }

        private void EnviroConfigHandler(IEnvironmentConfiguration environmentconfiguration)
        {
            // The check matches by runtime type, so any applied AquaplaningModifier, including a
            // subclass, enables the limit.
            _aquaplaningEnabled = environmentconfiguration.ModifiersApplied.Any(p => p is AquaplaningModifier);
        }

        private void Update()
        {
            // With aquaplaning off, the filter receives no samples at all rather than a false one.
            if (!_initialized || !_aquaplaningEnabled)
            {
                return;
            }

            // Example: with the default of 50, driving at 55 or reversing at -55 qualifies;
            // exactly 50 does not.
            bool collisionDetected = Mathf.Abs(_vehicleRigidbody.SpeedInKilometersPerHour()) > _maxSpeedAllowedOnAquaplaning;

            _flankedSettedSpeedLimit.Update(collisionDetected);
        }

        private void OnVehicleReady()
        {
            _vehicleRigidbody = _vehicleService.MainVehicle.Dynamics.VehicleRigidbody;
            _flankedSettedSpeedLimit = new FilteredSignalEdge(0.1f, 0.1f);
            _flankedSettedSpeedLimit.OnHigh += OnSettedSpeedLimitDetected;
            enabled = true;
            _initialized = true;
        }

        private void OnSettedSpeedLimitDetected()
        {
            FireInfractionEvent();
        }

        public override void Dispose()
        {
            if (_initialized)
            {
                _flankedSettedSpeedLimit.OnHigh -= OnSettedSpeedLimitDetected;
                // Also unsubscribes the environment handler.
                _environmentService.OnEnvConfiguration -= EnviroConfigHandler;
            }

            base.Dispose();
        }

        #endregion IInfractionTipo Members
    }
}
