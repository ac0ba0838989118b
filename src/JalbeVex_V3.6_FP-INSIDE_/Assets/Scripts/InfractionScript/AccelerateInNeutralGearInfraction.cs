/*
 * Flags pressing the throttle while the automatic gearbox is in neutral with the engine running.
 * Once Init finds the gearbox, engine and input components, each frame checks all three
 * conditions. On a match it sets the infringing flag, fires the infraction event and starts a
 * real-time cooldown coroutine that clears the flag afterwards. Update returns early during the
 * cooldown, so holding the throttle fires at most once per CooldownTimeInSeconds.
 */
using System.Collections;
using TellaDor.Services.Infraction;
using UnityEngine;
using Zenject;
using VehicleDynamics;
public class AccelerateInNeutralGearInfraction : InfractionMonobehaviour {
    /// <summary>
    /// Waited with WaitForSecondsRealtime, so changing the time scale does not stretch or shrink
    /// it.
    /// </summary>
    public float CooldownTimeInSeconds = 5;
    /// <summary>
    /// Compared with a strict greater-than: with 0.1, a throttle of exactly 0.1 does not count.
    /// </summary>
    public float ThrottlePercentLimit = .1f;

    private bool _isCooldown;
    private bool _isInfringing;
    private IVehicleService _vehicleService;
    private IGearbox _gearbox;
    private IEngine _engine;
    private IVehicleInput _vehicleInput;


    [Inject]
    private void Construct(IVehicleService vehicleService) {
        _vehicleService = vehicleService;
        // Stays disabled until Init finds all three components; if any is missing, Update never
        // runs.
        this.enabled = false;
    }

    public override void Init() {
        _gearbox = _vehicleService.MainVehicle.GetComponentInVehicle<IGearbox>();
        _engine = _vehicleService.MainVehicle.GetComponentInVehicle<IEngine>();
        _vehicleInput = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IVehicleInput>();

        if (_gearbox != null && _engine != null && _vehicleInput != null) {
            this.enabled = true;
            _initialized = true;
        }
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

        if (_gearbox.GetAutomaticMode() == GearboxAutomaticGear.N && _engine.IsWorking() && _vehicleInput.Throttle() > ThrottlePercentLimit) {
            _isInfringing = true;
            FireInfractionEvent();
            StartCoroutine(StartCoolDownTimer());
        }
    }

    public override void Dispose() {
        // Stopping the cooldown mid-wait leaves _isCooldown and _isInfringing set as they were.
        StopAllCoroutines();
        base.Dispose();
    }
}
