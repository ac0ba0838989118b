namespace TellaDor.Services
{
    public class AGXPhysicEnvironmentService : PhysicEnvironmentService
    {
        protected override VehicleDynamics.ExtendedGroundMaterialManager CreateGroundManager()
        {
            return GetComponent<VehicleDynamics.ExtendedGroundMaterialManager>() ?? gameObject.AddComponent<VehicleDynamics.ExtendedGroundMaterialManager>();
        }
    }
}
