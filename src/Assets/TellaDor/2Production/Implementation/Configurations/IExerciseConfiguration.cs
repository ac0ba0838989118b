namespace TellaDor
{
    /// <summary>The exercise to run: the scene services are initialized with it.</summary>
    public interface IExerciseConfiguration : IBaseExerciseConfiguration
    {
        IExerciseTemplate ExerciseTemplate { get; }
    }
}
