/*
 * Flags hard braking at speed, outside any roofed area, during high-intensity rain, snow or fog.
 * Two independent paths prepare it. The environment service sets _badweather, first from the
 * current configuration in Init and then on each OnEnvConfiguration event. The vehicle-ready
 * callback resolves the input and rigidbody, creates the edge and enables Update. Update does
 * nothing until both hold, then feeds the braking condition into a FilteredSignalEdge whose OnHigh
 * raises the infraction event.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;
using TellaDor.Services.EnvironmentService;
using Perception;

namespace TellaDor.Services.Infraction
{
    public class ExtremeWeatherBrakeInfraction : InfractionMonobehaviour
    {
        private IEnvironmentService _environmentService;

        private IVehicleService _vehicleService;

        private FilteredSignalEdge _flankedSettedSpeedLimit;

        private IVehicleInput _vehicleInput;

        private bool _badweather;

        [SerializeField]
        [Range(0.0f, 1.0f)]
        private float _highIntensityBrakePercent = 0.3f;

        private IVehicleRigidbody _vehicleRigidbody;

        [SerializeField]
        private float _minRequiredSpeed = 20f;

        private IVehiclePerceptionController _vehiclePerception;

        [Inject]
        private void Inject(IVehicleService vehicleService, IEnvironmentService environmentService)
        {
            // Stays off until OnVehicleReady has supplied the input, rigidbody and edge that
            // Update reads.
            enabled = false;
            _environmentService = environmentService;
            _vehicleService = vehicleService;
        }

        public override bool IsInfringing()
        {
            return _flankedSettedSpeedLimit != null && _flankedSettedSpeedLimit.RawSignal;
        }

        public override void Init()
        {
            // Perception is read directly in Init, while input and rigidbody wait for the
            // vehicle-ready callback.
            _vehiclePerception = _vehicleService.MainVehicle.PerceptionController;
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
            _environmentService.OnEnvConfiguration += EnviroConfigHandler;
            // Applies the current configuration once, so _badweather is correct before any change
            // event arrives.
            EnviroConfigHandler(_environmentService.EnvironmentConfig);
        }

        private void Update()
        {
            if (!_initialized || !_badweather)
            {
                // While the weather is not bad, the edge receives no updates, so its raw signal
                // holds the last value it was fed.
                return;
            }

            // For example, a brake of 0.5 at 30 km/h in the open gives true, while the same
            // braking under a roof or at 15 km/h gives false.
            var isOverSpeedLimit = (_vehicleInput.Brake() > _highIntensityBrakePercent)
                                    && _vehicleRigidbody.SpeedInKilometersPerHour() > _minRequiredSpeed
                                    && !_vehiclePerception.IsRoofed;
            _flankedSettedSpeedLimit.Update(isOverSpeedLimit);
        }

        private void EnviroConfigHandler(IEnvironmentConfiguration environmentconfiguration)
        {
            switch (environmentconfiguration.CurrentWeather)
            {
                case EnvironmentParams.TWeather.RAINY:
                case EnvironmentParams.TWeather.SNOWY:
                case EnvironmentParams.TWeather.FOG:
                    // Only HIGH intensity counts; rain, snow or fog at any lower intensity leaves
                    // _badweather false.
                    _badweather = environmentconfiguration.CurrentIntensity == EnvironmentParams.TIntensity.HIGH;
                    break;
                default:
                    // Any other weather clears the flag, which pauses the Update check.
                    _badweather = false;
                    break;
            }
        }

        private void OnVehicleReady()
        {
            _vehicleInput = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IVehicleInput>();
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
            // Guarded because the edge exists only after the vehicle-ready callback has run.
            if (_initialized)
            {
                _flankedSettedSpeedLimit.OnHigh -= OnSettedSpeedLimitDetected;
                _environmentService.OnEnvConfiguration -= EnviroConfigHandler;
            }
            base.Dispose();
        }
    }
}
