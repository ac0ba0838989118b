/*
 * Detects driving with the dumper bucket raised while the dump control is pressed. Each frame,
 * Update combines five inputs into one boolean and feeds it to a FilteredSignalEdge: speed-control
 * state, bucket position, dump input, engine state and a non-neutral automatic gear. The edge
 * object's OnHigh event fires the infraction, and IsInfringing reads its RawSignal. The component
 * is disabled at injection and only enabled by Init, so Update never runs on null references.
 */
using VehicleDynamics;
using TellaDor.Services.Infraction;
using Zenject;

// O operador movimenta o bucket durante o percurso
// Turbina ligada + facao acima do piso

namespace TellaDor.Services.Infraction
{
// Veículo em movimento + tecla do caçamba pressionada = infração
public class DrivingWithBucketRaisedInfraction : InfractionMonobehaviour
{
    // Interfaces
    IVehicle vehicle;
    IEngine engine;
    IInputService inputService;
    IDumper dumper;
    IGearbox gearbox;
    ISafetySpeedLimiter safetySpeedLimiter;
    IVehicleService vehicleService;

    // Utilities
    FilteredSignalEdge flankedDrivingWithBucketRaised;

    [Inject]
    void Inject(IVehicleService vehicleService, IInputService inputService)
    {
        enabled = false;
        this.vehicleService = vehicleService;
        this.inputService = inputService;
    }

    public override void Init()
    {
        // Interfaces
        vehicle = vehicleService.MainVehicle.Dynamics;
        engine = vehicle.GetInteriorComponent<IEngine>();
        dumper = vehicle.GetInteriorComponent<IDumper>();
        gearbox = vehicle.GetInteriorComponent<IGearbox>();
        safetySpeedLimiter = vehicle.GetInteriorComponent<ISafetySpeedLimiter>();

        enabled = true;

        // Utilities
        flankedDrivingWithBucketRaised = new FilteredSignalEdge(1, 1);
        // The subscription is removed in Dispose only when _initialized is set, which matches the
        // only path that adds it.
        flankedDrivingWithBucketRaised.OnHigh += OnDrivingWithBucketRaisedDetected;

        _initialized = true;
    }

    private void OnDrivingWithBucketRaisedDetected()
    {
        FireInfractionEvent();
    }

    private void Update()
    {
        if (!_initialized)
        {
            return;
        }

        // The dump axis counts as pressed above 0.1, and the bucket counts as raised at a
        // DumpPosition of 0.05 or more.
        bool isPressed = inputService.GetAxis(InputAction.ControlDump) > 0.1f;
        bool isNotNeutral = gearbox.GetAutomaticMode() != GearboxAutomaticGear.N;
        bool isBucketRaised = dumper.DumpPosition >= 0.05f;
        bool isTurbineOn = engine.IsWorking();
        // All five must hold in the same frame. A bucket at 0.3 with input 0.5 and the engine
        // running still gives false when the gear is N.
        bool result = safetySpeedLimiter.IsSpeedControlEnabled && isBucketRaised && isPressed && isTurbineOn && isNotNeutral;

        flankedDrivingWithBucketRaised.Update(result);
    }

    public override bool IsInfringing()
    {
        // The null check makes a call before Init return false.
        return flankedDrivingWithBucketRaised != null && flankedDrivingWithBucketRaised.RawSignal;
    }

    public override void Dispose()
    {
        if (_initialized)
        {
            flankedDrivingWithBucketRaised.OnHigh -= OnDrivingWithBucketRaisedDetected;
        }

        base.Dispose();
    }
}
}
