/*
 * Flags driving with the hopper in FixedDump mode. While FixedDump is set and the absolute speed
 * is at least SpeedLimit, Update counts unscaled time. It fires the infraction once the count
 * reaches TimeToInfractionInSeconds. A cooldown coroutine then keeps IsInfringing true and pauses
 * all checks for CooldownTimeInSeconds. Init enables the component only when both the dumper and
 * the sensor controller are found.
 */
using System.Collections;
using UnityEngine;
using VehicleDynamics;
using TellaDor.Services.Infraction;
using VehicleDynamics.Sensor;
using Zenject;

// Dirigir com o basculante travado
// Infração consiste em dirigir com o basculante travado acima do limite de velocidade

namespace TellaDor.Services.Infraction
{
// Dirigir com basculante travado
// Velocidade suerior a 3km/h por mais de 5s
public class DrivingWithHopperInBlockingModeDumperInfraction : InfractionMonobehaviour
{
    // Thresholds
    public float CooldownTimeInSeconds = 5;
    public float TimeToInfractionInSeconds = 5;
    public float SpeedLimit = 3.0f;

    // Control
    private float _currentInfractionTime;
    private bool _isCooldown;
    private bool _isInfringing;

    // Interfaces
    private IVehicleService _vehicleService;

    // Components
    private IDumper _iDumper;
    private ISensorController _sensorController;

    [Inject]
    void Construct(IVehicleService vehicleService)
    {
        _vehicleService = vehicleService;
        enabled = false;
    }

    public override void Init()
    {
        // Components
        _iDumper = _vehicleService.MainVehicle.GetComponentInVehicle<IDumper>();
        _sensorController = _vehicleService.MainVehicle.GetComponentInVehicle<ISensorController>();

        // Without both components the object stays disabled, so Update never reads null
        // references.
        if (_iDumper != null && _sensorController != null)
        {
            enabled = true;

            _initialized = true;
        }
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

        // Using the absolute speed lets reverse count too. With the default 3 km/h limit, -4 km/h
        // passes and -2 km/h resets the timer.
        if (!_iDumper.FixedDump || Mathf.Abs(_sensorController.SpeedInKmPerHour) < SpeedLimit)
        {
            _currentInfractionTime = 0f;
            return;
        }

        // With the defaults, 5 s of continuous locked driving fires the infraction. Any frame that
        // fails the test restarts the count from zero.
        _currentInfractionTime += Time.unscaledDeltaTime;

        if (_currentInfractionTime >= TimeToInfractionInSeconds)
        {
            _currentInfractionTime = 0f;
            _isInfringing = true;
            FireInfractionEvent();
            StartCoroutine(StartCoolDownTimer());
        }
    }

    public override void Dispose()
    {
        // Cancels a pending cooldown so it cannot touch the flags after disposal.
        StopAllCoroutines();
        base.Dispose();
    }
}
}
