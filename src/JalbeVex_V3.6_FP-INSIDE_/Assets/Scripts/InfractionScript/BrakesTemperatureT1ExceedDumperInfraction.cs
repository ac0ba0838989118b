/*
 * Times how long the dumper's brake oil temperature stays above MinimumAllowableTemperature and no
 * higher than MaximumTemperature, using unscaled frame time. Any frame outside that band resets
 * the timer. After TimeToInfractionInSeconds of continuous time inside it, the flag is set and the
 * event fires. A real-time cooldown then suspends checking until it clears the flag.
 */
using System.Collections;
using TellaDor.Services.Infraction;
using UnityEngine;
using Zenject;
using VehicleDynamics;
public class BrakesTemperatureT1ExceedDumperInfraction : InfractionMonobehaviour {
    public float CooldownTimeInSeconds = 6;
    public float TimeToInfractionInSeconds = 10f;
    /// <summary>
    /// The band is exclusive at this bound and inclusive at the maximum: 115 resets the timer,
    /// while 124 keeps it counting.
    /// </summary>
    public float MinimumAllowableTemperature = 115;
    public float MaximumTemperature = 124;

    private float _currentInfractionTime = 0;
    private bool _isCooldown;
    private bool _isInfringing;
    private IDumperBrakes _dumperBrakes;
    private IVehicleService _vehicleService;


    [Inject]
    private void Construct(IVehicleService vehicleService) {
        _vehicleService = vehicleService;
        this.enabled = false;
    }

    public override void Init() {
        _dumperBrakes = _vehicleService.MainVehicle.GetComponentInVehicle<IDumperBrakes>();

        this.enabled = true;
        _initialized = true;
    }

    private IEnumerator StartCoolDownTimer() {
        _isCooldown = true;
        yield return new WaitForSecondsRealtime(CooldownTimeInSeconds);
        _isInfringing = false;
        _isCooldown = false;
    }

    public override bool IsInfringing() {
        return _isInfringing;
    }

    private void Update() {

        if (!_initialized) {
            return;
        }
        if (_isCooldown) {
            return;
        }

        // True means outside the band, which restarts the timing.
        bool infractionCondition = _dumperBrakes.BrakeOilTemp <= MinimumAllowableTemperature || _dumperBrakes.BrakeOilTemp > MaximumTemperature;
        if (infractionCondition) {
            _currentInfractionTime = 0;
            return;
        }

        // Unscaled delta keeps the total in real seconds. Example: at 60 fps, about 600 frames
        // inside the band reach 10 seconds.
        _currentInfractionTime += Time.unscaledDeltaTime;

        if (_currentInfractionTime >= TimeToInfractionInSeconds) {
            // Reset so that, after the cooldown, the band must be held for a full period again.
            _currentInfractionTime = 0;
            _isInfringing = true;
            FireInfractionEvent();
            StartCoroutine(StartCoolDownTimer());
        }
    }

    public override void Dispose() {
        // Stopping the cooldown leaves the flags as they were.
        StopAllCoroutines();
        base.Dispose();
    }
}
