namespace TellaDor.Services
{
    /// <summary>
    /// The exercise's minimap: the map's logic (its camera and icons), shown and hidden in its panel of the GUI, and the
    /// trainee's machine relocated from it.
    /// </summary>
    public interface IMiniMapService : ISceneService
    {
        minimap.LogicMinimap MiniMap { get; }

        MinimapUserVehicleRelocation MinimapUserVehicleRelocation { get; }

        void EnableMiniMap(bool enabled);

        void SetMinimapConfig(TellaDor.HUD.IHComponentDescriptor descriptor);
    }
}
