namespace TellaDor.Services
{
    public class AGXPhysicEnvironmentService : PhysicEnvironmentService
    {
        protected override VehicleDynamics.ExtendedGroundMaterialManager CreateGroundManager()
        {
            var manager = GetComponent<VehicleDynamics.ExtendedGroundMaterialManager>();
            if (manager == null)
                manager = gameObject.AddComponent<VehicleDynamics.ExtendedGroundMaterialManager>();
            return manager;
        }
    }
}
