using System.Collections;
using UnityEngine;
using VehicleDynamics;
using TellaDor.Services.Infraction;
using Zenject;


// Dirigir com risco de tombamento
// Fork/lifter acima de 0.8, massa transportada acima de 25kg e velocidade do veículo maior que 4 km/h

namespace TellaDor.Services.Infraction
{

// Deve checar continuamente se a condição da infração persiste enquanto ela ocorre
// Se dirigindo elevado acima do threshold, a cada frame verifica se a massa transportada está
// acima do threshold e a velocidade acima do limite, e sendo assim seta a infração
// O cooldown evita múltiplas infrações em sequência
public class DrivingWithOverturnRiskInfraction : InfractionMonobehaviour
{
    public float CooldownTimeInSeconds = 5;

    // Thresholds
    public float MassThreshold = 25;
    /// <summary>
    /// Compared against the normalised lift, hence the range 0 to 1.
    /// </summary>
    [Range(0, 1)]
    public float HeightThreshold = 0.8f;
    public float MaxSpeedThreshold = 4;

    // Components
    private ILifter _lifter;

    // Interfaces
    private IVehicleService _vehicleService;
    private bool _isInfringing;

    // utilities
    private WaitForEndOfFrame _waitEndOfFrame;
    private IVehicleRigidbody _vehicleRigidbody;
    private bool _isCoolingDown;
    private bool _isChecking;

    [Inject]
    void Construct(IVehicleService vehicleService)
    {
        _vehicleService = vehicleService;
        enabled = false;
    }

    public override void Init()
    {
        // components
        IVehicle dynamics = _vehicleService.MainVehicle.Dynamics;
        _lifter = dynamics.GetInteriorComponent<ILifter>();
        _vehicleRigidbody = dynamics.GetInteriorComponent<IVehicleRigidbody>();

        // utilities
        _waitEndOfFrame = new WaitForEndOfFrame();

        enabled = true;
        _initialized = true;
    }

    IEnumerator CheckInfraction()
    {
        _isChecking = true;

        // Continues only while both the lift and the loaded mass stay above their thresholds. If
        // either falls, the check ends and Update may start a new one on the next frame.
        while (!_isInfringing && (_lifter.NormalizedLiftValue > HeightThreshold && _lifter.MassLoaded > MassThreshold))
        {
            yield return _waitEndOfFrame;
            // Speed is tested once per frame, after the wait. The first frame over
            // MaxSpeedThreshold raises the infraction and ends the loop.
            if (_vehicleRigidbody.SpeedInKilometersPerHour() > MaxSpeedThreshold)
            {
                _isInfringing = true;
                FireInfractionEvent();
                StartCoroutine(StartCoolingDown());
            }
        }

        _isChecking = false;
    }

    IEnumerator StartCoolingDown()
    {
        _isCoolingDown = true;
        yield return new WaitForSecondsRealtime(CooldownTimeInSeconds);
        _isCoolingDown = false;
        _isInfringing = false;
    }

    void Update()
    {
        // Only one check coroutine runs at a time.
        if (_isChecking)
        {
            return;
        }

        // Only the lift is tested here. If the mass is not above MassThreshold, the check exits at
        // once and another starts on the next frame.
        if (_lifter.NormalizedLiftValue > HeightThreshold)
        {
            if (_isCoolingDown)
            {
                return;
            }

            StartCoroutine(CheckInfraction());
        }
        else
        {
            // Lowering the lift clears the infraction and the cooldown flag immediately.
            _isCoolingDown = false;
            _isInfringing = false;
        }
    }

    public override bool IsInfringing()
    {
        return _isInfringing;
    }
}
}
