namespace TellaDor
{
    /// <summary>The template an exercise configuration is made from.</summary>
    public interface IExerciseTemplate : IBaseExerciseConfiguration
    {
    }
}
