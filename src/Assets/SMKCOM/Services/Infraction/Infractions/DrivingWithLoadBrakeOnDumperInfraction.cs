/*
 * Flags moving at SpeedLimit or faster with the load brake on. There is no accumulated time: the
 * first frame that meets both conditions fires the event and starts the cooldown coroutine. The
 * cooldown keeps IsInfringing true and suppresses further checks for CooldownTimeInSeconds. Init
 * enables the component only when both components exist.
 */
using System.Collections;
using UnityEngine;
using VehicleDynamics;
using TellaDor.Services.Infraction;
using VehicleDynamics.Sensor;
using Zenject;

// Dirigir com o freio carga acionado
namespace TellaDor.Services.Infraction
{
// Dirigir com freio carga acionado
public class DrivingWithLoadBrakeOnDumperInfraction : InfractionMonobehaviour
{
    // Thresholds
    public float CooldownTimeInSeconds = 5;
    public float SpeedLimit = 1.5f;

    // Control
    private bool _isCooldown;
    private bool _isInfringing;

    // Interfaces
    private IVehicleService _vehicleService;

    // Components
    private IDumperBrakes _dumperBrakes;
    private ISensorController _sensorController;

    [Inject]
    void Construct(IVehicleService vehicleService)
    {
        _vehicleService = vehicleService;
        enabled = false;
    }

    public override void Init()
    {
        // Read components data
        _dumperBrakes = _vehicleService.MainVehicle.GetComponentInVehicle<IDumperBrakes>();
        _sensorController = _vehicleService.MainVehicle.GetComponentInVehicle<ISensorController>();

        if (_dumperBrakes != null && _sensorController != null)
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

        // The speed is compared without Math.Abs. With a positive SpeedLimit, a negative reading
        // never meets this test.
        if (_dumperBrakes.LoadBrakeEnabled && _sensorController.SpeedInKmPerHour >= SpeedLimit)
        {
            _isInfringing = true;
            FireInfractionEvent();
            // If the condition still holds after the cooldown, it fires again on the next frame.
            // This gives at most one event per CooldownTimeInSeconds.
            StartCoroutine(StartCoolDownTimer());
        }
    }

    public override void Dispose()
    {
        // Cancels a running cooldown so it cannot change the flags after disposal.
        StopAllCoroutines();
        base.Dispose();
    }
}
}
