/*
 * Flags driving with the fork raised. Each frame, Update checks three things: a fork lift of 0.045
 * or more, a running engine, and the rigidbody speed test. It passes their conjunction to a
 * FilteredSignalEdge, whose OnHigh event fires the infraction. Init sets vehicle and vehicleQuery
 * to the same dynamics object, and Update reads speed through vehicleQuery. IsInfringing reports
 * the edge's RawSignal and returns false before Init.
 */
using VehicleDynamics;
using TellaDor.Services.Infraction;
using Zenject;

// Verificar se o veículo está em movimento
// Se os talheres estão elevados
// Se o turbo está ligado (carro ligado)

namespace TellaDor.Services.Infraction
{

// Veículo em movimento + talheres elevados + turbina ligada = infração
public class DrivingWithForkRaisedInfraction : InfractionMonobehaviour
{

    // Interfaces
    IVehicle vehicle;
    IEngine engine;
    IFork fork;
    IVehicle vehicleQuery;
    IVehicleService vehicleService;

    // Utilities
    FilteredSignalEdge flankedDrivingWithForkRaised;

    [Inject]
    void Inject(IVehicleService vehicleService)
    {
        enabled = false;
        this.vehicleService = vehicleService;
    }


    public override void Init()
    {
        // Interfaces
        vehicle = vehicleService.MainVehicle.Dynamics;
        engine = vehicle.GetInteriorComponent<IEngine>();
        fork = vehicle.GetInteriorComponent<IFork>();
        vehicleQuery = vehicleService.MainVehicle.Dynamics;

        enabled = true;

        // Utilities
        flankedDrivingWithForkRaised = new FilteredSignalEdge(1f, 1f);
        flankedDrivingWithForkRaised.OnHigh += OnDrivingWithForkRaisedDetected;

        _initialized = true;
    }

    private void OnDrivingWithForkRaisedDetected()
    {
        FireInfractionEvent();
    }

    private void Update()
    {
        if (!_initialized)
        {
            return;
        }

        // Any positive speed passes the first test, so 0.5 km/h counts as moving. The second test
        // only matters below -2 km/h, so -1 km/h counts as not moving.
        bool isMovingOnSpeedLimit = ((vehicleQuery.VehicleRigidbody.SpeedInKilometersPerHour() > 0f) ||
                                    (vehicleQuery.VehicleRigidbody.SpeedInKilometersPerHour() < -2f));

        // The lift threshold is inclusive, so a Lift of exactly 0.045 counts as raised.
        bool isForkRaised = fork.Lift >= 0.045f;
        bool isTurbineOn = engine.IsWorking();

        bool result = isForkRaised && isMovingOnSpeedLimit && isTurbineOn;

        flankedDrivingWithForkRaised.Update(result);
    }

    public override bool IsInfringing()
    {
        return flankedDrivingWithForkRaised != null && flankedDrivingWithForkRaised.RawSignal;
    }

    public override void Dispose()
    {
        if (_initialized)
        {
            // The edge object only exists after Init, so the unsubscribe is guarded by
            // _initialized.
            flankedDrivingWithForkRaised.OnHigh -= OnDrivingWithForkRaisedDetected;
        }

        base.Dispose();
    }
}
}
