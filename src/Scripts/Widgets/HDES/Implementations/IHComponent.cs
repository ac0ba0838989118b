/*
 * Lifecycle of a HUD component: initialize once with screen and descriptor, then show and hide.
 */
namespace TellaDor.HUD
{
    public interface IHComponent
    {
        void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor);

        void ShowComponent(object screenData);

        void HideComponent();
    }
}
