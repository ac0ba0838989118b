/*
 * Fires a grader infraction when the controller reports the circle rotation at its maximum range
 * and close to a wheel. Each frame, Update samples that condition into a FilteredSignalEdge with
 * 0.1 s timings, and the edge's OnHigh fires the event. The component stays disabled until Init
 * has found the GraderController.
 */
using UnityEngine;
using VehicleDynamics.AGX;
using Zenject;
using VehicleDynamics;

namespace TellaDor.Services.Infraction
{
    public class BucketCollisionWithWheelInfraction : InfractionMonobehaviour
    {
        private IVehicleService vehicleService;
        private FilteredSignalEdge flankedCollision;
        private GraderController graderController;

        [Inject]
        private void Inject(IVehicleService vehicleService)
        {
            this.vehicleService = vehicleService;
            // Disabling here keeps Update from running before graderController exists.
            enabled = false;
        }

        public override void Init()
        {
            graderController = vehicleService.MainVehicle.GetComponentInVehicle<GraderController>();
            flankedCollision = new FilteredSignalEdge(0.1f, 0.1f);
            flankedCollision.OnHigh += OnCollision;
            enabled = true;
            _initialized = true;
        }

        private void OnCollision()
        {
            FireInfractionEvent();
        }

        private void Update()
        {
            if (!_initialized)
            {
                return;
            }
            bool isCircleRotationOnMaxRangeAndCloseToWheel = graderController.IsCircleRotationOnMaxRangeAndCloseToWheel();
            // The edge turns a held condition into one event per rise instead of one per frame.
            flankedCollision.Update(isCircleRotationOnMaxRangeAndCloseToWheel);
        }

        public override bool IsInfringing()
        {
            return flankedCollision != null && flankedCollision.RawSignal;
        }

        public override void Dispose()
        {
            if (_initialized)
            {
                flankedCollision.OnHigh -= OnCollision;
            }
            base.Dispose();
        }
    }
}
