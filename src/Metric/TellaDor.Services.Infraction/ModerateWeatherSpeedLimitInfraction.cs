/*
 * Flags exceeding a reduced share of the lane speed limit in rain, thunderstorm or fog. Init
 * registers for the vehicle-ready callback and for environment changes. It also applies the
 * current configuration at once, so the limit is set before any change arrives. OnVehicleReady
 * takes the rigidbody, builds the edge filter and enables Update. While _badweather holds, Update
 * compares speed against _speedPercent times the lane speed.
 */
using TellaDor.Services.EnvironmentService;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class ModerateWeatherSpeedLimitInfraction : InfractionMonobehaviour
    {
        [SerializeField, Range(0, 1)]
        private float _moderateIntensityPercent = 0.7f;
        private float _speedPercent = 1;
        private IEnvironmentService _environmentService;
        private IVehicleService _vehicleService;
        private ITrafficService _trafficService;
        private IVehicleRigidbody _vehicleRigidbody;
        private FilteredSignalEdge _flankedSettedSpeedLimit;
        private bool _badweather;

        [Inject]
        private void Inject(IVehicleService vehicleService, ITrafficService trafficService, IEnvironmentService environmentService)
        {
            enabled = false;
            _environmentService = environmentService;
            _vehicleService = vehicleService;
            _trafficService = trafficService;
        }

        public override bool IsInfringing()
        {
            return _flankedSettedSpeedLimit != null && _flankedSettedSpeedLimit.RawSignal;
        }


        public override void Init()
        {
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
            _environmentService.OnEnvConfiguration += EnviroConfigHandler;
            EnviroConfigHandler(_environmentService.EnvironmentConfig);
        }

        private void Update()
        {
            // _initialized is set only by OnVehicleReady, so the rigidbody and the edge are not
            // touched before that callback.
            if (!_initialized || !_badweather)
                return;

            // Example: a lane speed of 80 km/h and _speedPercent of 0.7 give a limit of 56. Then
            // 60 km/h is over it, and so is a reading of -60, because Abs drops the sign.
            bool settedSpeedLimit = (Mathf.Abs(_vehicleRigidbody.SpeedInKilometersPerHour()) > _speedPercent * _trafficService.GetUserLaneSpeed());

            _flankedSettedSpeedLimit.Update(settedSpeedLimit);
        }

        private void EnviroConfigHandler(IEnvironmentConfiguration environmentconfiguration)
        {
            var weather = environmentconfiguration.CurrentWeather;

            switch (weather)
            {
                case EnvironmentParams.TWeather.RAINY:
                case EnvironmentParams.TWeather.THUNDERSTORM:
                case EnvironmentParams.TWeather.FOG:
                    // Only MODERATE and LOW intensities reduce the limit. Any other intensity for
                    // these weathers restores the full limit and turns the check off.
                    if (environmentconfiguration.CurrentIntensity == EnvironmentParams.TIntensity.MODERATE || environmentconfiguration.CurrentIntensity == EnvironmentParams.TIntensity.LOW)
                    {
                        _speedPercent = _moderateIntensityPercent;
                        _badweather = true;
                    }
                    else
                    {
                        _speedPercent = 1;
                        _badweather = false;
                    }
                    break;
                // Any other weather turns the check off, since Update returns early while
                // _badweather is false.
                default:
                    _speedPercent = 1;
                    _badweather = false;
                    break;
            }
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
                _environmentService.OnEnvConfiguration -= EnviroConfigHandler;
            }

            base.Dispose();
        }
    }
}
