namespace TellaDor.Services
{
    /// <summary>The physics of the scenery's surfaces under the environment.</summary>
    public interface IPhysicEnvironmentService : ISceneService
    {
        /// <summary>The grip that the weather and the asphalt's events leave on the grounds, from 0 (none) to 1 (dry ground).</summary>
        float GripFactor { get; }

        /// <summary>Gives what was just loaded from a bundle the physics materials of the scenery.</summary>
        void ChangePhysicsMaterialsWhenSceneLoadedFromBundle();
    }
}
