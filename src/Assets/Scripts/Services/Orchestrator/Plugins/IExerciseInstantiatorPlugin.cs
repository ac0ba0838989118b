namespace TellaDor.Services.Orchestrator.Plugins
{
    /// <summary>Instantiates the exercise's items into the scene.</summary>
    public interface IExerciseInstantiatorPlugin : IOrchestratorPlugin
    {
    }
}
