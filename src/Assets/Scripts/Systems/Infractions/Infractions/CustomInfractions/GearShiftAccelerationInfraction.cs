/*
 * Flags pressing the throttle with the engine running while the gearbox is mid-shift. Init
 * resolves the gearbox, input and engine, and creates a FilteredSignalEdge whose OnHigh raises the
 * infraction event. Update feeds the combined condition into that edge each frame. IsInfringing
 * reports the edge's raw signal.
 */
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class GearShiftAccelerationInfraction : InfractionMonobehaviour
    {
        private VehicleDynamics.IGearbox gearbox;
        private VehicleDynamics.IVehicleInput input;
        private VehicleDynamics.IEngine engine;

        private VehicleDynamics.IVehicleService vehicleService;

        private FilteredSignalEdge flankedGearShiftAcceleration;

        [Inject]
        private void Inject(VehicleDynamics.IVehicleService vehicleService)
        {
            this.vehicleService = vehicleService;
            // Stays off until Init has resolved the components Update reads.
            enabled = false;
        }

        public override void Init()
        {
            var vehicle = vehicleService.MainVehicle.Dynamics;
            gearbox = vehicle.GetInteriorComponent<VehicleDynamics.IGearbox>();
            input = vehicle.GetInteriorComponent<VehicleDynamics.IVehicleInput>();
            engine = vehicle.GetInteriorComponent<VehicleDynamics.IEngine>();

            // Its arguments differ from the free-acceleration edge's, so the two checks filter
            // their signals differently.
            flankedGearShiftAcceleration = new FilteredSignalEdge(0.05f, 0.1f);
            flankedGearShiftAcceleration.OnHigh += OnGearShiftAccelerationDetected;

            enabled = true;
            _initialized = true;
        }

        private void OnGearShiftAccelerationDetected()
        {
            FireInfractionEvent();
        }
        
        private void Update()
        {
            if (!_initialized)
            {
                return;
            }

            // Throttle must be strictly above 0.05 to count as accelerating.
            var accelerating = input.Throttle() > 0.05f;
            var shifting = gearbox.IsShifting();

            // For example, engine working, throttle 0.4 and a shift in progress gives true; once
            // IsShifting returns false the condition drops.
            var isGearShiftAccelerating = engine.IsWorking() && accelerating && shifting;
            flankedGearShiftAcceleration.Update(isGearShiftAccelerating);
        }

        public override bool IsInfringing()
        {
            return flankedGearShiftAcceleration != null && flankedGearShiftAcceleration.RawSignal;
        }

        public override void Dispose()
        {
            if (_initialized)
            {
                // The edge and subscription exist only after Init, hence the guard.
                flankedGearShiftAcceleration.OnHigh -= OnGearShiftAccelerationDetected;
            }

            base.Dispose();
        }
    }
}
