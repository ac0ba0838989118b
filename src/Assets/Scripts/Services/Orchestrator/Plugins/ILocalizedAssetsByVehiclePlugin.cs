namespace TellaDor.Services.Orchestrator.Plugins
{
    /// <summary>Loads the game objects of the exercise's vehicle type, before the scene is injected.</summary>
    public interface ILocalizedAssetsByVehiclePlugin : IOrchestratorPlugin
    {
    }
}
