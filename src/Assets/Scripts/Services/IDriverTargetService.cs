namespace TellaDor.Services
{
    /// <summary>The targets that the trainee drives to in the exercise, and the points that they give: the most points and the ones kept so far.</summary>
    public interface IDriverTargetService : ISceneService
    {
        int MaxPoints { get; }

        int CurrentPoints { get; }
    }
}
