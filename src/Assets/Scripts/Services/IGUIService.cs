using TellaDor.HUD;

namespace TellaDor.Services
{
    /// <summary>The HUD: shows popups over the screens.</summary>
    public interface IGUIService
    {
        /// <summary>Shows a popup of the data with the prefab of the name, closing as the mode says.</summary>
        void ShowPopup(PopUpData data, string prefabName, POPUP_CLOSE_MODE closeMode);
    }
}
