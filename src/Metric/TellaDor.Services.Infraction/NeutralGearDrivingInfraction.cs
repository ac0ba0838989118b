/*
 * Flags moving faster than SpeedInMetersPerSec in neutral with the engine running. Init resolves
 * the gearbox and engine from the main vehicle, wires the edge filter to fire the infraction and
 * enables Update. Update then evaluates the condition each frame.
 */
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Components;
using VehicleDynamics.Sensor;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class NeutralGearDrivingInfraction : InfractionMonobehaviour
    {
        public float SpeedInMetersPerSec;
        private IGearbox gearbox;
        private IVehicle vehicle;
        private IEngine engine;
        private IVehicleService vehicleService;
        private FilteredSignalEdge flankedNeutralGearDriving;

        [Inject]
        private void Inject(IVehicleService vehicleService)
        {
            this.enabled = false;
            this.vehicleService = vehicleService;
        }

        public override void Init()
        {
            vehicle = vehicleService.MainVehicle.Dynamics;
            gearbox = vehicle.GetInteriorComponent<IGearbox>();
            engine = vehicle.GetInteriorComponent<IEngine>();

            flankedNeutralGearDriving = new FilteredSignalEdge(1, 1);
            flankedNeutralGearDriving.OnHigh += OnNeutralGearDrivingDetected;
            enabled = true;
            _initialized = true;
        }

        private void OnNeutralGearDrivingDetected()
        {
            FireInfractionEvent();
        }

        private void Update()
        {
            if (!_initialized)
                return;

            var speedBiggerThan = vehicle.VehicleRigidbody.SpeedInMeterPerSecond() > SpeedInMetersPerSec;
            // This is true when a gear is engaged: anything but N on an automatic, or a non-zero
            // gear on a manual. Its negation below therefore selects neutral.
            var isInNeutralGear = gearbox.IsAutomatic()
                ? !(gearbox.GetAutomaticMode() == GearboxAutomaticGear.N)
                : (gearbox.Gear() != 0);
            // Example: engine working, speed above the limit and an automatic in N give true;
            // selecting any mode other than N makes it false.
            var neutralGearDriving = engine.IsWorking() && speedBiggerThan && !isInNeutralGear;

            flankedNeutralGearDriving.Update(neutralGearDriving);
        }

        public override bool IsInfringing()
        {
            return flankedNeutralGearDriving != null && flankedNeutralGearDriving.RawSignal;
        }

        public override void Dispose()
        {
            if (_initialized)
            {
                flankedNeutralGearDriving.OnHigh -= OnNeutralGearDrivingDetected;
            }
            base.Dispose();
        }
    }

}
