/*
 * HUD component that hands its descriptor to the minimap service as configuration on
 * initialization and enables the minimap when shown. Both steps happen only if the service reports
 * ready.
 */
using TellaDor.Services;
using Zenject;

namespace TellaDor.HUD
{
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
