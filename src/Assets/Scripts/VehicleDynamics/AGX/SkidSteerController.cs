/*
 * Wheel loader controller that takes its parking brake from the container's XEBrakes and also
 * blocks hydraulic commands while that brake is set; its empty Update skips the base per-frame
 * bucket range and test-scene work.
 */
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics.AGX
{
    public class SkidSteerLoaderController : WheelLoaderController
    {
        private XEBrakes _brakes;

        public override void InjectDependencies(IContainer container)
        {
            base.InjectDependencies(container);
            _brakes = container.GetVehicleComponent<XEBrakes>();
        }
        
        protected override void Update()
        {
            
        }

        protected override bool BlockedInputs()
        {
            return IsHydraulicLocked() || _brakes.ParkingBrake || !WheelLoaderModeEnabled;
        }
    }
}
