/*
 * Flags driving with the hopper raised above AngleLimit at an absolute speed of at least
 * SpeedLimit for TimeToInfractionInSeconds of unscaled time. When the time is reached, it fires
 * the event, marks the state as infringing and starts a cooldown coroutine. During the cooldown
 * Update does nothing and IsInfringing stays true. Init fetches the sensor controller and dumper
 * and then enables Update.
 */
using System.Collections;
using UnityEngine;
using VehicleDynamics;
using TellaDor.Services.Infraction;
using VehicleDynamics.Sensor;
using Zenject;
using System;

namespace TellaDor.Services.Infraction
{
// Dirigir com basculante elevado
// Se o angulo do dumper for maior que um certo angulo
// Se a velocidade for maior que certo limite

public class DrivingWithHopperNotFullyLoweredDumperInfraction : InfractionMonobehaviour
{
    // Thresholds
    public float TimeToInfractionInSeconds = 3.0f;
    public float CooldownTimeInSeconds = 5;
    public float SpeedLimit = 3.0f;
    /// <summary>
    /// Has no initializer, so it starts at 0 unless set in the inspector, in which case any
    /// DumpPosition above 0 qualifies.
    /// </summary>
    public float AngleLimit;

    // Control
    private bool _isCooldown;
    private bool _isInfringing;
    private float _currentInfractionTime;

    // Interfaces
    private ISensorController _sensorController;
    private IVehicleService _vehicleService;

    // Components
    private IDumper _iDumper;

    [Inject]
    void Construct(IVehicleService vehicleService)
    {
        _vehicleService = vehicleService;
        enabled = false;
    }

    public override void Init()
    {
        // components
        _sensorController = _vehicleService.MainVehicle.GetComponentInVehicle<ISensorController>();
        _iDumper = _vehicleService.MainVehicle.GetComponentInVehicle<IDumper>();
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

        // With the defaults, a hopper held above AngleLimit at 4 km/h, or at -4 km/h, fires after
        // 3 s. Dropping below 3 km/h in either direction resets the count.
        if (_iDumper.DumpPosition > AngleLimit && Math.Abs(_sensorController.SpeedInKmPerHour) >= SpeedLimit)
        {
            _currentInfractionTime += Time.unscaledDeltaTime;

            if (_currentInfractionTime >= TimeToInfractionInSeconds)
            {
                // The count is cleared so that the next countdown starts fresh once the cooldown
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
        // Stops the cooldown coroutine so it cannot run on after disposal.
        StopAllCoroutines();
        base.Dispose();
    }
}
}
