namespace Assets._scripts.TrainingManager
{
    // The free-practice exercise that the free-practice screen configures.
    public class FreeExercise
    {
    }
}
