/*
 * Flags standing still with the handbrake on while the dump body is raised. Injection leaves the
 * component disabled. Init resolves input, dumper and rigidbody from the main vehicle, wires the
 * edge filter to fire the infraction and enables Update. Update rebuilds the condition each frame.
 */
using VehicleDynamics;
using VehicleDynamics.Sensor;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class ParkWithBucketRaisedInfraction : InfractionMonobehaviour
    {
        private IVehicle vehicle;
        private IVehicleInput input;
        private IDumper dumper;
        private IVehicleRigidbody vehicleRB;
        private IVehicleService vehicleService;
        private FilteredSignalEdge flankedParkWithBucketRaised;

        [Inject]
        private void Inject(IVehicleService vehicleService)
        {
            this.enabled = false;
            this.vehicleService = vehicleService;
        }

        public override void Init()
        {
            vehicle = vehicleService.MainVehicle.Dynamics;
            input = vehicle.GetInteriorComponent<IVehicleInput>();
            dumper = vehicle.GetInteriorComponent<IDumper>();
            vehicleRB = vehicle.VehicleRigidbody;
            enabled = true;

            flankedParkWithBucketRaised = new FilteredSignalEdge(0.1f, 0.1f);
            flankedParkWithBucketRaised.OnHigh += OnParkWithBucketRaisedDetected;
            _initialized = true;
        }

        private void OnParkWithBucketRaisedDetected()
        {
            FireInfractionEvent();
        }

        private void Update()
        {
            if (!_initialized)
                return;

            // Speeds up to 1 m/s count as not moving, so a slowly rolling vehicle with the
            // handbrake on still counts as parked.
            var inMovement = vehicleRB.SpeedInMeterPerSecond() > 1f;
            var inPark = input.IsHandbrake() && !inMovement;
            // Example: handbrake on at 0.4 m/s with DumpPosition at 0.05 gives true; DumpPosition
            // at 0.04, or a speed of 1.2 m/s, gives false.
            var parkWithBucketRaised = dumper.DumpPosition >= 0.05f && inPark;

            flankedParkWithBucketRaised.Update(parkWithBucketRaised);
        }

        public override bool IsInfringing()
        {
            return flankedParkWithBucketRaised != null && flankedParkWithBucketRaised.RawSignal;
        }

        public override void Dispose()
        {
            if (_initialized)
            {
                flankedParkWithBucketRaised.OnHigh -= OnParkWithBucketRaisedDetected;
            }
            base.Dispose();
        }
    }

}
