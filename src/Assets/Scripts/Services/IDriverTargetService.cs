namespace TellaDor.Services
{
    /// <summary>The targets that the trainee drives to in the exercise, and the points that they give: the most points and the ones kept so far.</summary>
    public interface IDriverTargetService : ISceneService
    {
        int MaxPoints { get; }

        int CurrentPoints { get; }

        /// <summary>A dial's or a pedal's target changed.</summary>
        event System.Action<DriverTargetService.TargetKey, ITargetValue> OnTargetChange;
    }
}
