namespace TellaDor.Services
{
    /// <summary>The grounds' physics when AGX simulates the machines: the ground materials' manager is the prefab's own.</summary>
    public class AGXPhysicEnvironmentService : PhysicEnvironmentService
    {
        protected override VehicleDynamics.ExtendedGroundMaterialManager CreateGroundManager()
        {
            return GetComponent<VehicleDynamics.ExtendedGroundMaterialManager>() ?? gameObject.AddComponent<VehicleDynamics.ExtendedGroundMaterialManager>();
        }
    }
}
