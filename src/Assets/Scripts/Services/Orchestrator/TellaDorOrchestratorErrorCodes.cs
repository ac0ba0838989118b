/*
 * Error codes, starting at 1, that orchestrator failures report as an int.
 */
namespace TellaDor.Services
{
    public enum TellaDorOrchestratorErrorCodes
    {
        ErrorInServiceInitialization = 1,
        ErrorInExerciseConfiguration = 2,
        ErrorInPluginInitialization = 3,
        PluginNotFound = 4
    }
}
