/*
 * Instructor panel component for load dumpers: it keeps the descriptor passed at initialization
 * and is available only when an ILoadManager is found on the remote motor vehicle's graphic object
 * or its children.
 */
using VehicleDynamics;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_PI_LoadDumpers : InstructorHComponent
    {
        private HDES_PI_LoadDumpers _loadDumpersDescriptor;

        [Inject]
        private IVehicleService vehicleService;	

        public override void ShowComponent(object screenData)
        {
            base.ShowComponent(screenData);
        }

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            _loadDumpersDescriptor = (HDES_PI_LoadDumpers) descriptor;
        }

        protected override void CheckCategoryAvailability()
        {            
            Available = ObjectUtil.IsNotNull(vehicleService.RemoteMotorVehicle.GraphicVehicle.GetComponentInChildren<ILoadManager>());
        }

        private void OnDisable()
        {
        }
    }
}
