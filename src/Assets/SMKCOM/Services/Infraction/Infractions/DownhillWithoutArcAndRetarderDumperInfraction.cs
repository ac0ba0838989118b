/*
 * Watches a dump truck on a downhill slope and raises an infraction when the retarder is neither
 * in automatic mode nor applied above RetarderLimit, while speed stays at or above SpeedLimit for
 * TimeToInfractionInSeconds. Init pulls the inclinometer, dumper brakes and sensor controller from
 * the main vehicle and enables Update. Update accumulates unscaled time while every condition
 * holds and resets it as soon as one fails. On reaching the threshold it fires the event and
 * starts a cooldown coroutine; until that timer ends, Update skips all checks and IsInfringing
 * reports true.
 */
using System.Collections;
using UnityEngine;
using VehicleDynamics;
using TellaDor.Services.Infraction;
using VehicleDynamics.Sensor;
using Zenject;

namespace TellaDor.Services.Infraction
{
// Descida sem arco e retarder
public class DownhillWithoutArcAndRetarderDumperInfraction : InfractionMonobehaviour
{
    // Thresholds
    public float TimeToInfractionInSeconds = 3f;
    public float CooldownTimeInSeconds = 5;
    public float SpeedLimit = 3.0f;
    /// <summary>
    /// Has no initializer, so it is 0 unless set in the inspector.
    /// </summary>
    public float RetarderLimit;
    public float GradeLimit = 5.0f;

    // Control
    private bool _isCooldown;
    private bool _isInfringing;
    private float _currentInfractionTime;

    // Components
    private IInclinometer _inclinometer;
    private IDumperBrakes _dumperBrakes;

    // Interfaces
    private IVehicleService _vehicleService;
    private ISensorController _sensorController;

    [Inject]
    void Construct(IVehicleService vehicleService)
    {
        _vehicleService = vehicleService;
        // Update stays off until Init has fetched the components it reads.
        enabled = false;
    }

    public override void Init()
    {
        // Components
        _inclinometer = _vehicleService.MainVehicle.GetComponentInVehicle<IInclinometer>();
        _dumperBrakes = _vehicleService.MainVehicle.GetComponentInVehicle<IDumperBrakes>();
        _sensorController = _vehicleService.MainVehicle.GetComponentInVehicle<ISensorController>();
        enabled = true;

        _initialized = true;
    }

    private IEnumerator StartCoolDownTimer()
    {
        _isCooldown = true;
        yield return new WaitForSecondsRealtime(CooldownTimeInSeconds);
        _isInfringing = false;
        _isCooldown = false;
    }

    public override bool IsInfringing()
    {
        return _isInfringing;
    }

    void Update()
    {
        if (!_initialized)
        {
            return;
        }

        if (_isCooldown)
        {
            return;
        }

        float grade = _inclinometer.Grade;

        // Only a downhill grade at least GradeLimit deep counts. Mathf.Sign returns 1 for zero, so
        // a flat road also resets the timer. For example, with GradeLimit 5, a grade of -6 passes,
        // while -4 or +6 resets.
        if (Mathf.Sign(grade) != -1 || Mathf.Abs(grade) < GradeLimit)
        {
            _currentInfractionTime = 0f;
            return;
        }

        if (!_dumperBrakes.AutoRetarderMode && _dumperBrakes.RetarderBrake <= RetarderLimit && _sensorController.SpeedInKmPerHour >= SpeedLimit)
        {
            // Unscaled time keeps the count in real seconds whatever Time.timeScale is. At 60 fps,
            // about 180 frames reach the 3 s default.
            _currentInfractionTime += Time.unscaledDeltaTime;

            if (_currentInfractionTime >= TimeToInfractionInSeconds)
            {
                // The counter resets so that a new countdown starts from zero once the cooldown
                // ends.
                _currentInfractionTime = 0f;
                _isInfringing = true;
                FireInfractionEvent();
                StartCoroutine(StartCoolDownTimer());
            }
        }
        else
        {
            _currentInfractionTime = 0f;
        }
    }

    public override void Dispose()
    {
        // Stops a pending cooldown so it cannot change the flags after disposal.
        StopAllCoroutines();
        base.Dispose();
    }
}
}
