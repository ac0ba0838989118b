/*
 * Flags driving with the dump box raised for a set distance. Once speed reaches SpeedLimit with
 * DumpPosition at or above BoxElevationLimit, Update records the sensor's traveled distance. It
 * fires the infraction after DistanceTraveledForInfractionInM further meters. The cooldown
 * coroutine then keeps IsInfringing true for CooldownTimeInSeconds. If speed or box height drops
 * below its limit on any frame, everything is cleared, including a running cooldown.
 */
using System.Collections;
using UnityEngine;
using VehicleDynamics;
using TellaDor.Services.Infraction;
using VehicleDynamics.Sensor;
using Zenject;

// Dirigir com a caçamba elevada
namespace TellaDor.Services.Infraction
{
// Dirigir com caçamba elevada
public class DrivingWithRaisedBoxInfraction : InfractionMonobehaviour
{
    // Thresholds
    public float CooldownTimeInSeconds = 10;
    public float SpeedLimit = 1.5f;
    public float BoxElevationLimit = 0.15f;

    // Control
    private bool _isCooldown;
    private bool _isInfringing;
    /// <summary>
    /// Holds the DistanceTraveledInMeters reading taken when the current episode began, which later
    /// readings are compared against.
    /// </summary>
    private float _distanceTraveledMemorized;
    private bool _infractionStarted;

    // Interfaces
    private ISensorController _sensorController;
    private IVehicleService _vehicleService;

    // Components
    private IDumper _dumper;

    public float DistanceTraveledForInfractionInM = 20f;

    [Inject]
    void Construct(IVehicleService vehicleService)
    {
        _vehicleService = vehicleService;
        enabled = false;
    }

    public override void Init()
    {
        // Read components
        _sensorController = _vehicleService.MainVehicle.GetComponentInVehicle<ISensorController>();
        _dumper = _vehicleService.MainVehicle.GetComponentInVehicle<IDumper>();

        if (_sensorController != null && _dumper != null)
        {
            enabled = true;
            _initialized = true;
        }
    }

    void Update()
    {
        if (!_initialized)
        {
            return;
        }

        // This reset runs before the cooldown check, so slowing down or lowering the box ends a
        // cooldown early and clears the infringing state.
        if (_sensorController.SpeedInKmPerHour < SpeedLimit || _dumper.DumpPosition < BoxElevationLimit)
        {
            _infractionStarted = false;
            _distanceTraveledMemorized = 0f;
            // Cancels a pending cooldown timer, since its flags are reset directly here instead.
            StopAllCoroutines();
            _isInfringing = false;
            _isCooldown = false;
        }

        if (_isCooldown)
        {
            return;
        }

        if (!_infractionStarted && _dumper.DumpPosition >= BoxElevationLimit && _sensorController.SpeedInKmPerHour >= SpeedLimit)
        {
            _infractionStarted = true;
            _distanceTraveledMemorized = _sensorController.DistanceTraveledInMeters;
        }

        // Starting at 150 m with the default 20 m, this fires at 170 m. The start point and
        // _infractionStarted are kept through the cooldown. While the conditions hold, it fires
        // again on the first frame after each cooldown.
        if (_infractionStarted && _sensorController.DistanceTraveledInMeters - _distanceTraveledMemorized >= DistanceTraveledForInfractionInM)
        {
            _isInfringing = true;
            FireInfractionEvent();
            StartCoroutine(StartCoolDownTimer());
        }
    }

    IEnumerator StartCoolDownTimer()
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

    public override void Dispose()
    {
        // Stops the cooldown coroutine so that nothing changes the flags after disposal.
        StopAllCoroutines();
        base.Dispose();
    }
}
}
