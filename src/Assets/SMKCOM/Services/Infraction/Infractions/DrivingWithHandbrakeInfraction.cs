/*
 * Flags applying throttle with a gear engaged and the handbrake on while the engine runs. Each
 * frame, Update reads the vehicle input, gearbox and engine and feeds the combined result to a
 * FilteredSignalEdge built in Init. Its OnHigh event fires the infraction, and IsInfringing
 * reports its RawSignal.
 */
using VehicleDynamics;
using Zenject;


// Movimento do veículo - gear engaged, turbo on, RPM do motor ativa, freio acionado
namespace TellaDor.Services.Infraction
{
// Veículo em movimento utilizando o freio de mão
public class DrivingWithHandbrakeInfraction : InfractionMonobehaviour
{

    // Interfaces
    IGearbox gearbox;
    IVehicleInput input;
    IEngine engine;
    IVehicleService vehicleService;

    // Utilities
    FilteredSignalEdge flankedDrivingWithHandbrake;

    [Inject]
    void Inject(IVehicleService vehicleService)
    {
        enabled = false;
        this.vehicleService = vehicleService;
    }

    public override void Init()
    {
        // Interfaces
        IVehicle vehicle = vehicleService.MainVehicle.Dynamics;
        gearbox = vehicle.GetInteriorComponent<IGearbox>();
        input = vehicle.GetInteriorComponent<IVehicleInput>();
        engine = vehicle.GetInteriorComponent<IEngine>();

        // Utils
        flankedDrivingWithHandbrake = new FilteredSignalEdge(0.1f, 0.1f);
        flankedDrivingWithHandbrake.OnHigh += OnDrivingWithHandbrakeDetected;

        enabled = true;

        _initialized = true;
    }

    private void OnDrivingWithHandbrakeDetected()
    {
        FireInfractionEvent();
    }

    void Update()
    {
        if (!_initialized)
        {
            return;
        }

        // Throttle counts only above 0.05, so an input of 0.03 is treated as released.
        bool isThrottle = input.Throttle() > 0.05f;
        // What counts as engaged depends on the gearbox. An automatic counts any mode other than
        // N, and a manual counts any gear other than 0.
        bool isGearEngaged = gearbox.IsAutomatic() ? gearbox.GetAutomaticMode() != GearboxAutomaticGear.N : gearbox.Gear() != 0;
        bool isHandbrake = input.IsHandbrake();
        bool isEngineWorking = engine.IsWorking();

        // All four must hold at once. Throttle with the handbrake on in neutral gives false.
        bool result = isEngineWorking && isThrottle && isGearEngaged && isHandbrake;

        flankedDrivingWithHandbrake.Update(result);
    }

    public override bool IsInfringing()
    {
        return flankedDrivingWithHandbrake != null && flankedDrivingWithHandbrake.RawSignal;
    }

    public override void Dispose()
    {
        if (_initialized)
        {
            // The edge object is null before Init, so the unsubscribe runs only once Init has
            // completed.
            flankedDrivingWithHandbrake.OnHigh -= OnDrivingWithHandbrakeDetected;
        }

        base.Dispose();
    }
}
}
