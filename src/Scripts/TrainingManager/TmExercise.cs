namespace TrainingManager
{
    // The training-manager part of an exercise, as the exercise's configuration holds it.
    [System.Serializable]
    public class TmExercise
    {
    }
}
