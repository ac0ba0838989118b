/*
 * Scene service that gives the minimap logic and the user vehicle relocation. It turns the minimap
 * on or off and configures it from a HUD descriptor.
 */
namespace TellaDor.Services
{
    public interface IMiniMapService : ISceneService
    {
        minimap.LogicMinimap MiniMap { get; }

        MinimapUserVehicleRelocation MinimapUserVehicleRelocation { get; }

        void EnableMiniMap(bool enabled);

        void SetMinimapConfig(TellaDor.HUD.IHComponentDescriptor descriptor);
    }
}
