using TellaDor.Vehicles;
using VehiclePhysics;

namespace VehicleDynamics.Breakdown
{
#if UNITY_EDITOR
    using UnityEditor;

    [CustomEditor(typeof(VPVehicleControllerBreakdown), true)]
    public class VPVehicleControllerBreakdownEditor : BreakdownEditor
    {
    }
#endif

    public abstract class VPVehicleControllerBreakdown : Breakdown
    {
        protected VPVehicleController vehicleController;
        protected VehicleBase vehicleBase;

        public override void Setup(IUserVehicle usrVehicle)
        {
            base.Setup(usrVehicle);
            vehicleBase = vehicle.VehicleBase;
            vehicleController = (VPVehicleController)vehicleBase;
        }
    }
}
