/*
 * Physics environment service whose ground material manager is the one on its own GameObject,
 * added there when missing.
 */
namespace TellaDor.Services
{
    public class AGXPhysicEnvironmentService : PhysicEnvironmentService
    {
        protected override VehicleDynamics.ExtendedGroundMaterialManager CreateGroundManager()
        {
            return gameObject.GetOrAddComponent<VehicleDynamics.ExtendedGroundMaterialManager>();
        }
    }
}
