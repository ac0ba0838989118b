/*
 * Adds no members to IOrchestratorPlugin; it only marks this kind of plugin.
 */
namespace TellaDor.Services.Orchestrator.Plugins
{
    public interface ILocalizedAssetsByVehiclePlugin : IOrchestratorPlugin
    {
    }
}
