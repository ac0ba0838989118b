/*
 * Read-only description of an exercise: identity, texts, scenery, parameters and the linked
 * training-manager exercise.
 */
using TellaDor.Configuration;
using TrainingManager;

namespace TellaDor
{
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
