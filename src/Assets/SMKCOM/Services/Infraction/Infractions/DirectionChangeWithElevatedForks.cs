using System.Collections;
using UnityEngine;
using VehicleDynamics;
using TellaDor.Services.Infraction;
using Zenject;

// A curva com o levantador elevado
// Infracao consiste em estar elevado a uma altura de + de 0.2m

namespace TellaDor.Services.Infraction
{

// Com o levantador elevado, o ângulo do veículo é guardado na variável _initialCheckRotation
// Quando a rotação ultrapassar 30 graus a infração se configura e inicia-se
// uma Coroutine para cessar a infração após o tempo determinado em CooldownTimeInSeconds

public class DirectionChangeWithElevatedForks : InfractionMonobehaviour 
{

    // Interfaces
    private IVehicleService _vehicleService;

    // Utilities
    private WaitForEndOfFrame _waitEndOfFrame;

    // Control
    private bool _isInfringing = false;
    private bool _isCoolingDown = false;
    private bool _isChecking = false;
    private bool _isTurning = false;

    // Components
    private ISteer _steer;
    private ILifter _lifter;
    private GameObject _vehicleModel;

    // Thresholds
    public float ForkHeigh = 0.2f; // Altura mínima
    public float MaxTurnAngle = 30; // Ângulo mínimo para configurar a infração
    public float CooldownTimeInSeconds = 5;

    /// <summary>
    /// Zenject calls this before Init, so the component starts disabled and Update cannot read the
    /// lifter or model before Init resolves them.
    /// </summary>
    [Inject]
    void Construct(IVehicleService vehicleService)
    {
        _vehicleService = vehicleService;
        enabled = false;
    }

    public override void Init()
    {
        // Interfaces
        IVehicle dynamics = _vehicleService.MainVehicle.Dynamics;
        _vehicleModel = _vehicleService.MainVehicle.Model3D;
        _lifter = dynamics.GetInteriorComponent<ILifter>();
        _steer = dynamics.GetInteriorComponent<ISteer>();

        // Utilities
        _waitEndOfFrame = new WaitForEndOfFrame();

        // In this infraction, the update method is disabled by default. We only enable it after initialization.
        enabled = true;

        _initialized = true;
    }

    public float _initialCheckRotation;
    public float _initialCheckTurn;
    public float _actualCheckRotation;

    IEnumerator CheckInfraction()
    {
        _isChecking = true;

        // Runs alongside this check and stops by itself once _isChecking turns false. It samples
        // the heading once per real-time second.
        StartCoroutine(CheckTurning(1f));

        // Ends when an infraction is raised or the lifter drops to ForkHeigh or below. Either way,
        // Update may start a new check on a later frame.
        while (!_isInfringing && _lifter.LiftValue > ForkHeigh)
        {
            yield return _waitEndOfFrame;

            // DeltaAngle wraps across 0/360, so a start of 10 and a heading of 350 give 20
            // degrees, not 340.
            float rotationDif = Mathf.Abs(Mathf.DeltaAngle(_initialCheckRotation, _vehicleModel.transform.rotation.eulerAngles.y));
            bool isTooMuchRotation = rotationDif > MaxTurnAngle;

            if (isTooMuchRotation)
            {
                _isInfringing = true;
                FireInfractionEvent();
                // Keeps _isInfringing true for CooldownTimeInSeconds of real time. Update does not
                // start a new check while the cooldown runs.
                StartCoroutine(StartCoolingDown());
            }
        }

        _isChecking = false;
    }

    IEnumerator CheckTurning(float _degreesPerSecond)
    {
        _isTurning = false;
        while (_isChecking)
        {
            yield return new WaitForSecondsRealtime(1.0f);

            _actualCheckRotation = _vehicleModel.transform.rotation.eulerAngles.y;

            // Compares against the previous one-second sample, so turn is in degrees per second.
            // For example, samples of 359 then 2 give 3, which is above the 1 passed in.
            float turn = Mathf.Abs(Mathf.DeltaAngle(_initialCheckTurn, _actualCheckRotation));
            if (turn > _degreesPerSecond) 
            {
                _isTurning = true;
            }
            else
            {
                _isTurning = false;
            }
            _initialCheckTurn = _actualCheckRotation;
        }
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
        // Se está checando, mantem o estado atual; 
        // se o under está levantado
        if (_isChecking)
        {
            // Only one check coroutine runs at a time.
            return; 
        }


        if (_lifter.LiftValue > ForkHeigh)
        {
            // Se está em processo de resfriamento, return
            if(_isCoolingDown)
            {
                return;
            }

            // The reference heading is taken once, when a check starts, so the total turn since
            // the lift went up is measured rather than the change per frame.
            _initialCheckRotation = _vehicleModel.transform.rotation.eulerAngles.y;

            // Lifter levantado, inicializa o CheckInfraction como uma Coroutine 
            _initialCheckTurn = _initialCheckRotation;
            StartCoroutine(CheckInfraction());  
        }
        else
        {
            // fork abaixado, reinicia o cooldown e reseta infração
            _isCoolingDown = false;
            // Lowering the lifter clears the infraction and the cooldown flag immediately.
            _isInfringing = false;

            _isTurning = false;
        }
    }

    public override bool IsInfringing()
    {
        return _isInfringing;
    }

}
}
