/*
 * Fires an infraction for braking hard at speed on an uncovered road while the current weather is
 * icy. Init subscribes to vehicle readiness and to environment changes. OnVehicleReady fetches the
 * input and rigidbody, creates the FilteredSignalEdge and enables the component, after which
 * Update evaluates the condition each frame. The environment handler keeps the icy flag in step
 * with the configuration, and the edge's OnHigh raises the event.
 */
using System;
using TellaDor.Services.Infraction;
using TellaDor.Services.EnvironmentService;
using UnityEngine;
using Zenject;
using VehicleDynamics;
using Perception;

public class BrakeOnIcyTrackInfraction : InfractionMonobehaviour {

    /// <summary>
    /// The brake input has to be strictly greater than this fraction.
    /// </summary>
    [SerializeField] [Range(0f, 1f)] private float _icyTrackBrakePercent = .30f;
    /// <summary>
    /// Speed limit in km/h; only faster driving counts.
    /// </summary>
    [SerializeField] private float _minRequiredSpeed = 20f;

    private IEnvironmentService _environmentService;
    private IVehicleService _vehicleService;
    private FilteredSignalEdge _flankedSettedSpeedLimit;
    private IVehicleInput _vehicleInput;
    private bool _icyEnabled = false;
    private IVehicleRigidbody _vehicleRigidbody;
    private IVehiclePerceptionController _vehiclePerception;

    [Inject]
    private void Inject(IVehicleService vehicleService, IEnvironmentService environmentService) {
        // Stays off until OnVehicleReady supplies the components Update uses.
        this.enabled = false;
        _environmentService = environmentService;
        _vehicleService = vehicleService;
    }

    public override bool IsInfringing() {
        return _flankedSettedSpeedLimit != null && _flankedSettedSpeedLimit.RawSignal;
    }

    public override void Init() {
        _vehiclePerception = _vehicleService.MainVehicle.PerceptionController;

        _vehicleService.SubscribeVehicleReady(OnVehicleReady);

        _environmentService.OnEnvConfiguration += this.EnviroConfigHandler;

        // Reads the present weather immediately, so the flag is correct before any change event.
        EnviroConfigHandler(_environmentService.EnvironmentConfig);
    }

    private void EnviroConfigHandler(IEnvironmentConfiguration environmentconfiguration) {
        // Only ICY weather enables the check; every other weather value disables it.
        _icyEnabled = environmentconfiguration.CurrentWeather == EnvironmentParams.TWeather.ICY;
    }

    private void Update() {
        if (!_initialized || !_icyEnabled) {
            return;
        }

        // Example: brake 0.4 at 30 km/h outdoors gives true; at 20 km/h it gives false, because
        // the speed test is strictly greater.
        bool icyTrackInfractionState = _vehicleInput.Brake() > _icyTrackBrakePercent 
            && _vehicleRigidbody.SpeedInKilometersPerHour() > _minRequiredSpeed 
            && !_vehiclePerception.IsRoofed;

        _flankedSettedSpeedLimit.Update(icyTrackInfractionState);
    }

    private void OnVehicleReady() {
        _vehicleInput = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IVehicleInput>();
        _vehicleRigidbody = _vehicleService.MainVehicle.Dynamics.VehicleRigidbody;
        _flankedSettedSpeedLimit = new FilteredSignalEdge(.1f, .1f);
        _flankedSettedSpeedLimit.OnHigh += OnSettedSpeedLimitDetected;

        this.enabled = true;
        _initialized = true;
    }

    private void OnSettedSpeedLimitDetected() {
        FireInfractionEvent();
    }

    public override void Dispose() {
        // Guarded because the edge object exists only once the vehicle-ready callback has run.
        if (_initialized) {
            _flankedSettedSpeedLimit.OnHigh -= OnSettedSpeedLimitDetected;
            _environmentService.OnEnvConfiguration -= this.EnviroConfigHandler;
        }
        base.Dispose();
    }
}
