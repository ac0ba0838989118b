/*
 * Fires an infraction when the main vehicle's pitch or roll reaches 50 in either direction.
 * Injection leaves the component disabled. Init fetches the inclinometer, wires a
 * FilteredSignalEdge whose OnHigh fires the event, and enables the component. From then on, Update
 * feeds the per-frame tilt test into that edge.
 */
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class InclinationInfraction : InfractionMonobehaviour
    {
        private const float inclinationForInfraction = 50f;
        private IVehicleService vehicleService;
        private FilteredSignalEdge flankedInclination;
        private IInclinometer inclinometer;

        [Inject]
        private void Inject(IVehicleService vehicleService)
        {
            this.vehicleService = vehicleService;
            this.enabled = false;
        }

        public override void Init()
        {
            inclinometer = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IInclinometer>();
            flankedInclination = new FilteredSignalEdge(0.1f, 0.1f);
            flankedInclination.OnHigh += OnInclination;
            enabled = true;
            _initialized = true;
        }

        private void OnInclination()
        {
            FireInfractionEvent();
        }

        private void Update()
        {
            if (!_initialized)
                return;

            // Example: Pitching at 52 or Rolling at -50 makes this true, while 49.9 on both axes
            // leaves it false.
            var inclination = inclinometer.Pitching >= inclinationForInfraction ||
                              inclinometer.Rolling >= inclinationForInfraction ||
                              inclinometer.Pitching <= -inclinationForInfraction ||
                              inclinometer.Rolling <= -inclinationForInfraction;

            flankedInclination.Update(inclination);
        }

        public override bool IsInfringing()
        {
            // Reports the current raw signal of the edge, and false before Init has created the
            // edge.
            return flankedInclination != null && flankedInclination.RawSignal;
        }

        public override void Dispose()
        {
            if (_initialized)
            {
                flankedInclination.OnHigh -= OnInclination;
            }
            base.Dispose();
        }
    }
}
