namespace TellaDor.Services.EnvironmentService
{
    /// <summary>The grounds' physics under the environment: how much grip the weather and the asphalt's events leave.</summary>
    public interface IPhysicEnvironmentService : ISceneService
    {
        /// <summary>The grip left on the grounds, from 0 (none) to 1 (dry ground).</summary>
        float GripFactor { get; }

        /// <summary>The grounds of a scene loaded from a bundle take the environment's grip.</summary>
        void ChangePhysicsMaterialsWhenSceneLoadedFromBundle();
    }
}
