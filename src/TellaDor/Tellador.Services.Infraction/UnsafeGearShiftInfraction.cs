/*
 * Flags a lever shift from neutral to forward or reverse made in first gear while the grader is
 * still moving or the clutch reads zero. Init needs the drivetrain and gearbox of the main
 * vehicle, starts from neutral and enables per-frame checks. Update only evaluates the rule when
 * the lever changes.
 */
using Telecabina;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class UnsafeGearShiftInfraction : InfractionMonobehaviour
    {
        /// <summary>
        /// Speeds above this, in GetCurrentSpeed units, count as moving.
        /// </summary>
        [SerializeField]
        private float STOPPED_THRESHOLD = 0.7f;

        // Internal Values
        private bool _isInfringing = false;

        //Services
        private IVehicleService _vehicleService;

        GraderDriveTrain graderDriveTrain;
        XEGearBox gearBox;
        private XEGearBox.LeverGears lastGear;

        [Inject]
        private void Resolve(IVehicleService vehicleService)
        {
            enabled = false;
            _initialized = false;
            _vehicleService = vehicleService;
        }

        public override void Init()
        {
            graderDriveTrain = _vehicleService.MainVehicle.GetComponentInVehicle<GraderDriveTrain>();
            gearBox = _vehicleService.MainVehicle.GetComponentInVehicle<XEGearBox>();

            if (graderDriveTrain == null || gearBox == null)
                return;

            // Starting from N means a first lever reading of F or R is judged as a shift out of
            // neutral.
            lastGear = XEGearBox.LeverGears.N;
            enabled = true;
            _initialized = true;
        }

        private void Update()
        {
            if (!_initialized)
                return;

            var currentGear = gearBox.leverGear;
            if (lastGear != currentGear)
            {
                var forwardInf = lastGear == XEGearBox.LeverGears.N && (currentGear == XEGearBox.LeverGears.F || currentGear == XEGearBox.LeverGears.R);
                var firstGear = gearBox.Gear() == 1;
                var moving = graderDriveTrain.GetCurrentSpeed() > STOPPED_THRESHOLD;
                var clutchInf = graderDriveTrain.NormalizedClutch == 0f;

                // Example: N to F in first gear at speed 0.5 with clutch 0.3 passes, but with
                // clutch 0 it fires. The result is kept until the next lever change.
                _isInfringing = (forwardInf && firstGear) && (moving || clutchInf);
                lastGear = currentGear;

                if (_isInfringing)
                {
                    FireInfractionEvent();
                }
            }
        }

        public override bool IsInfringing()
        {
            return _isInfringing;
        }
    }
}
