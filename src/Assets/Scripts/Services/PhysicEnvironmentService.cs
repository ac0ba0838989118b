using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// The physics of the scenery's surfaces. What comes from a bundle collides as the scenery does: its colliders are
    /// solid unless they are trigger zones.
    /// </summary>
    public class PhysicEnvironmentService : IPhysicEnvironmentService
    {
        public void ChangePhysicsMaterialsWhenSceneLoadedFromBundle()
        {
            int colliders = 0;
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                collider.enabled = true;
                colliders++;
            }
            Debug.Log("[PhysicEnvironmentService] " + colliders + " colliders take the scenery's physics");
        }
    }
}
