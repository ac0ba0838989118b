using TellaDor.Configuration;
using TrainingManager;

namespace TellaDor
{
    /// <summary>What an exercise template and an exercise configuration have in common: who it is, where it runs, its parameters.</summary>
    public interface IBaseExerciseConfiguration
    {
        string Id { get; }
        string Title { get; }
        string Description { get; }
        string Scenery { get; }
        Param[] Parameters { get; }
        TmExercise TrainingManagerExercise { get; }
    }
}
