/*
 * Flags moving the excavator on its tracks while its arm position is above 0.20. Init enables
 * Update and subscribes to a FilteredSignalEdge only when both the tracks and the excavator
 * components exist. On vehicles without them the check stays off, and IsInfringing returns false.
 * Each frame the combined condition goes to the edge object, whose OnHigh event fires the
 * infraction.
 */
using VehicleDynamics;
using TellaDor.Services.Infraction;
using Zenject;

// Trata-se do deslocamento da Escavadeira com o braço estendido
namespace TellaDor.Services.Infraction
{
public class DrivingWithExcavatorArmExtendedInfraction : InfractionMonobehaviour
{

    // Interfaces
    IVehicleService vehicleService;

    // Components
    ITracks tracks;
    IExcavator excavator;

    public float armExtendedValue = 0.20f;
    // Utilities
    FilteredSignalEdge flankedDrivingWithExcavatorArmExtended;

    [Inject]
    void Inject(IVehicleService vehicleService)
    {
        enabled = false;
        this.vehicleService = vehicleService;
    }

    public override void Init()
    {
        // Components
        tracks = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<ITracks>();
        excavator = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IExcavator>();

        // If either component is missing, the object stays disabled and uninitialized, so neither
        // Update nor Dispose touches the null references.
        if (tracks != null && excavator != null)
        {
            // Utils
            flankedDrivingWithExcavatorArmExtended = new FilteredSignalEdge(0.5f, 0.5f);
            flankedDrivingWithExcavatorArmExtended.OnHigh += OnDrivingWithExcavatorArmExtended;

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

        // Both must hold in the same frame. An arm at 0.25 with the tracks stopped gives false.
        bool result = tracks.AreTracksMoving() && excavator.ArmPosition > 0.20f;

        flankedDrivingWithExcavatorArmExtended.Update(result);
    }

    private void OnDrivingWithExcavatorArmExtended()
    {
        FireInfractionEvent();
    }

    public override bool IsInfringing()
    {
        // Before a successful Init the edge object is null, so this returns false.
        return flankedDrivingWithExcavatorArmExtended != null && flankedDrivingWithExcavatorArmExtended.RawSignal;
    }

    public override void Dispose()
    {
        if (_initialized)
        {
            flankedDrivingWithExcavatorArmExtended.OnHigh -= OnDrivingWithExcavatorArmExtended;
        }

        base.Dispose();
    }

}
}
