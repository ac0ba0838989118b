/*
 * Flags pressing the throttle with the engine running in gear 0 while no shift is in progress.
 * Init resolves the gearbox, input and engine, and creates a FilteredSignalEdge whose OnHigh
 * raises the infraction event. Update feeds the combined condition into that edge each frame.
 * IsInfringing reports the edge's raw signal.
 */
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class FreeAccelerationInfraction : InfractionMonobehaviour
    {
        private VehicleDynamics.IGearbox gearbox;
        private VehicleDynamics.IVehicleInput input;
        private VehicleDynamics.IEngine engine;

        private VehicleDynamics.IVehicleService vehicleService;

        private FilteredSignalEdge flankedFreeAcceleration;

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

            flankedFreeAcceleration = new FilteredSignalEdge(0.1f, 0.1f);
            flankedFreeAcceleration.OnHigh += OnFreeAccelerationDetected;

            enabled = true;
            _initialized = true;
        }

        private void OnFreeAccelerationDetected()
        {
            FireInfractionEvent();
        }
        
        private void Update()
        {
            if (!_initialized)
            {
                return;
            }

            // Throttle must be strictly above 0.05, so small resting values of the input do not
            // count.
            var accelerating = input.Throttle() > 0.05f;
            var neutralGear = gearbox.Gear() == 0;
            // Excluding shifting keeps a pass through gear 0 during a gear change from being
            // reported here.
            var shifting = gearbox.IsShifting();

            // All four must hold. For example, engine working, throttle 0.3, gear 0 and not
            // shifting gives true; the same with gear 1 gives false.
            var isFreeAccelerating = engine.IsWorking() && accelerating && neutralGear && !shifting;
            flankedFreeAcceleration.Update(isFreeAccelerating);
        }

        public override bool IsInfringing()
        {
            return flankedFreeAcceleration != null && flankedFreeAcceleration.RawSignal;
        }

        public override void Dispose()
        {
            if (_initialized)
            {
                // The edge and subscription exist only after Init, hence the guard.
                flankedFreeAcceleration.OnHigh -= OnFreeAccelerationDetected;
            }

            base.Dispose();
        }
    }
}
