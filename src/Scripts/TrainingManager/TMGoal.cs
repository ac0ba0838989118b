namespace TellaDor.TrainingManager
{
    /// <summary>A goal of the training-manager exercise; the scene's training manager tells how far the trainee got with it (its Objective).</summary>
    public class TMGoal
    {
    }
}
