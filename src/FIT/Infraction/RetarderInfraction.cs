/*
 * Raises an infraction when the retarder is engaged while the environment applies a slippery or
 * degraded surface modifier. Init builds an edge filter, caches the vehicle input and subscribes
 * to environment configuration changes. It then evaluates the current configuration at once, so
 * _badTerrain is set from the start. The environment handler sets _badTerrain and Update sets
 * _activeRetarder; their conjunction drives the filter, whose OnHigh event fires the infraction.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using VehicleDynamics;
using TellaDor.Services.EnvironmentService;
using System;

namespace TellaDor.Services.Infraction
{
    public class RetarderInfraction : InfractionMonobehaviour
    {
        #region Private Fields

        private IVehicleService _vehicleService;
        private IVehicle _query;
        private IVehicleInput _vehicleInput;
        private IEnvironmentService _environmentService;
        private FilteredSignalEdge _flankedIsBadRetarder;
        private bool _activeRetarder;
        private bool _badTerrain;

        /// <summary>
        /// Modifier types that count as bad terrain; any one of them being applied is enough.
        /// </summary>
        private List<EnvironmentParams.TModifiers> badModifiers = new List<EnvironmentParams.TModifiers>() {
            EnvironmentParams.TModifiers.ICY,
            EnvironmentParams.TModifiers.OIL,
            EnvironmentParams.TModifiers.SNOW,
            EnvironmentParams.TModifiers.AQUAPLANING,
            EnvironmentParams.TModifiers.ICY_ADHERENCE,
            EnvironmentParams.TModifiers.DEGRADED_ASPHALT
        };

        #endregion Private Fields

        #region Private Methods

        [Inject]
        private void Inject(IVehicleService vehicleService, IEnvironmentService environmentService)
        {
            _vehicleService = vehicleService;
            _environmentService = environmentService;
        }

        #endregion Private Methods

        #region IInfractionTipo Members

        public override void Init()
        {
            _flankedIsBadRetarder = new FilteredSignalEdge(0.1f, 0.1f);
            _flankedIsBadRetarder.OnHigh += OnBadRetarderDetected;

            _query = _vehicleService.MainVehicle.Dynamics;
            _vehicleInput = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IVehicleInput>();
            _environmentService.OnEnvConfiguration += OnEnvConfiguration;
            // Evaluating the current configuration here means a modifier already active at start
            // is detected without waiting for a change event.
            OnEnvConfiguration(_environmentService.EnvironmentConfig);

            _initialized = true;
        }

        private void OnEnvConfiguration(IEnvironmentConfiguration environmentconfiguration)
        {
            // Reset first, so a new configuration with none of the listed modifiers clears a
            // previous true.
            _badTerrain = false;

            foreach (IModifierEnvironment modifierEnv in environmentconfiguration.ModifiersApplied)
                if (badModifiers.Contains(modifierEnv.ModifierType))
                {
                    _badTerrain = true;
                    // The first match settles the result, so the remaining modifiers are not
                    // scanned.
                    return;
                }
        }

        private void OnBadRetarderDetected()
        {
            FireInfractionEvent();
        }

        private void Update()
        {
            if (!_initialized)
            {
                return;
            }
            // While the service is not ready, the retarder flag keeps its last value instead of
            // reading the input.
            if (_vehicleService.IsServiceReady)
                _activeRetarder = _vehicleInput.RetarderPosition() != 0;
            _flankedIsBadRetarder.Update(_activeRetarder && _badTerrain);
        }

        public override bool IsInfringing()
        {
            return _flankedIsBadRetarder != null ? _flankedIsBadRetarder.RawSignal : false;
        }

        public override void Dispose()
        {
            if (_initialized)
            {
                _flankedIsBadRetarder.OnHigh -= OnBadRetarderDetected;
            }

            base.Dispose();
        }

        #endregion IInfractionTipo Members
    }
}
