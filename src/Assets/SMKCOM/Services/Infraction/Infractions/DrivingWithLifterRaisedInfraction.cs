/*
 * Flags driving with the lifter raised. Update requires three things: a lifter LiftValue at or
 * above heightLimit, a speed beyond speedLimit in either direction, and a running engine. It feeds
 * their conjunction to a FilteredSignalEdge whose OnHigh event fires the infraction. Both limits
 * are serialized fields, defaulting to 0.30 and 10 km/h. IsInfringing reports the edge's RawSignal
 * and returns false before Init.
 */
using VehicleDynamics;
using TellaDor.Services.Infraction;
using UnityEngine;
using Zenject;

// Verificar se o veículo está em movimento - multi speed = 10km/h
// Se os talheres estão elevados+- 0.30f
// Se o turbo está ligado(carro ligado)
// Rotina levantador/talheres

namespace TellaDor.Services.Infraction
{
// Veículo em movimento + lifter elevado + turbina ligada = infração
public class DrivingWithLifterRaisedInfraction : InfractionMonobehaviour
{

    // Interfaces
    IVehicle vehicle;
    IEngine engine;
    ILifter fork;
    IVehicle vehicleQuery;
    IVehicleService vehicleService;

    // Utilities
    FilteredSignalEdge flankedDrivingWithForkRaised;

    [SerializeField]
    private float heightLimit = 0.30f;
    [SerializeField]
    private float speedLimit = 10;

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
        fork = vehicle.GetInteriorComponent<ILifter>();
        vehicleQuery = vehicleService.MainVehicle.Dynamics;

        enabled = true;

        // Utilities
        flankedDrivingWithForkRaised = new FilteredSignalEdge(1, 1);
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

        // The test is symmetric. With speedLimit 10, both 12 km/h and -12 km/h pass, while exactly
        // 10 or -10 does not.
        bool isMovingOnSpeedLimit = ((vehicleQuery.VehicleRigidbody.SpeedInKilometersPerHour() > speedLimit) ||
                                    (vehicleQuery.VehicleRigidbody.SpeedInKilometersPerHour() < -speedLimit));

        bool isForkRaised = fork.LiftValue >= heightLimit;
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
            // The handler is only added in Init, so it is only removed after Init has run.
            flankedDrivingWithForkRaised.OnHigh -= OnDrivingWithForkRaisedDetected;
        }

        base.Dispose();
    }
}
}
