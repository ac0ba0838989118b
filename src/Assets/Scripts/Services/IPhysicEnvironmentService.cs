/*
 * Scene service that gives the grip factor and switches physics materials for scenes loaded from
 * bundles.
 */
namespace TellaDor.Services
{
    public interface IPhysicEnvironmentService : ISceneService
    {
        float GripFactor { get; }

        void ChangePhysicsMaterialsWhenSceneLoadedFromBundle();
    }
}
