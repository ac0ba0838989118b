using TellaDor.Services;
using Zenject;

namespace TellaDor.HUD
{
    /// <summary>
    /// The minimap's panel: hands its descriptor (the map's background, canvas and drag area) to the minimap service,
    /// which sets the map up in it, and shows the minimap with the panel; where the exercise has no minimap (the
    /// replay's) the panel stays empty.
    /// </summary>
    public class HCOM_IG_MinimapPanel : AbstractHComponent
    {
        [Inject]
        private IMiniMapService _miniMapService;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            if (_miniMapService.IsServiceReady)
            {
                _miniMapService.SetMinimapConfig(descriptor);
            }
        }

        public override void ShowComponent(object screenData)
        {
            if (_miniMapService.IsServiceReady)
            {
                _miniMapService.EnableMiniMap(true);
            }
        }
    }
}
