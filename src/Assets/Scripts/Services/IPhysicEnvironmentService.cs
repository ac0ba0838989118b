namespace TellaDor.Services
{
    /// <summary>The physics of the scenery's surfaces.</summary>
    public interface IPhysicEnvironmentService
    {
        /// <summary>Gives what was just loaded from a bundle the physics materials of the scenery.</summary>
        void ChangePhysicsMaterialsWhenSceneLoadedFromBundle();
    }
}
