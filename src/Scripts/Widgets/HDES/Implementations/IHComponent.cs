namespace TellaDor.HUD
{
    /// <summary>A component of a HUD screen: the logic that fills in its descriptor's widgets.</summary>
    public interface IHComponent
    {
        void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor);

        void ShowComponent(object screenData);

        void HideComponent();
    }
}
