/*
 * Runs the same handbrake check, but reads the throttle pedal, gearbox, brakes and engine as
 * separate vehicle components. Update stores each condition in fields that keep the last frame's
 * values. It requires both the handbrake flag and a normalized handbrake torque of at least 0.8,
 * and feeds the conjunction to a FilteredSignalEdge whose OnHigh event fires the infraction.
 * IsInfringing returns the edge's RawSignal.
 */
using VehicleDynamics;
using Zenject;


// Movimento do veículo - gear engaged, turbo on, RPM do motor ativa, freio acionado
namespace TellaDor.Services.Infraction
{
    // Veículo em movimento utilizando o freio de mão
    public class DrivingWithHandbrakeInfractionComponents : InfractionMonobehaviour
    {

        // Interfaces
        IGearbox gearbox;
        IVehicleBrakes brakes;
        IThrotle throttle;
        IEngine engine;
        IVehicleService vehicleService;

        // Utilities
        FilteredSignalEdge flankedDrivingWithHandbrake;

        //Debug
        private bool isThrottle;
        private bool isGearEngaged;
        private bool isHandbrake;
        private bool isEngineWorking;
        private bool infraction;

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
            brakes = vehicle.GetInteriorComponent<IVehicleBrakes>();
            engine = vehicle.GetInteriorComponent<IEngine>();
            throttle = vehicle.GetInteriorComponent<IThrotle>();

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

            isThrottle = throttle.NormalizedThrotle > 0.05f; //Gas pedal pressed
            // Only the gear number is checked here, with 0 meaning not engaged, whatever the
            // gearbox mode.
            isGearEngaged = gearbox.Gear() != 0; //Gear is engaged
            isHandbrake = brakes.HandBrakeEngaged; //Handbrake engaged
            isEngineWorking = engine.IsWorking(); // Engine is working

            // The engaged flag alone is not enough; the torque must also reach 0.8. A set flag
            // with a torque of 0.5 gives no infraction.
            bool isHandbrakeEngaged = brakes.NormalizedHandBrakeTorque >= 0.8f;

            infraction = isEngineWorking && isThrottle && isGearEngaged && isHandbrake && isHandbrakeEngaged;

            flankedDrivingWithHandbrake.Update(infraction);
        }

        public override bool IsInfringing()
        {
            return flankedDrivingWithHandbrake != null && flankedDrivingWithHandbrake.RawSignal;
        }

        public override void Dispose()
        {
            if (_initialized)
            {
                // This mirrors the subscription made in Init, and the edge object is null before
                // Init.
                flankedDrivingWithHandbrake.OnHigh -= OnDrivingWithHandbrakeDetected;
            }

            base.Dispose();
        }
    }
}
