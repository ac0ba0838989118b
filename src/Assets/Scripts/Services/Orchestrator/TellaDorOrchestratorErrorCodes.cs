namespace TellaDor.Services
{
    /// <summary>The error codes with which the orchestrators and their plugins fail.</summary>
    public enum TellaDorOrchestratorErrorCodes
    {
        ErrorInServiceInitialization = 1,
        ErrorInExerciseConfiguration = 2,
        ErrorInPluginInitialization = 3,
        PluginNotFound = 4
    }
}
