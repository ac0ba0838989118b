using TellaDor.Vehicles;
using VehiclePhysics;
using VehiclePhysics.Specialized;

namespace VehicleDynamics.Breakdown
{
#if UNITY_EDITOR
    using UnityEditor;

    [CustomEditor(typeof(VPElectricVehicleControllerBreakdown), true)]
    public class VPElectricVehicleControllerBreakdownEditor : BreakdownEditor
    {
    }
#endif

    public abstract class VPElectricVehicleControllerBreakdown : Breakdown
    {
        protected VPElectricVehicleController vehicleController;
        protected VehicleBase vehicleBase;

        public override void Setup(IUserVehicle usrVehicle)
        {
            base.Setup(usrVehicle);
            vehicleBase = vehicle.VehicleBase;
            vehicleController = (VPElectricVehicleController)vehicleBase;
        }
    }
}
