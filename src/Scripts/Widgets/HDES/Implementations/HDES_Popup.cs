using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>The view of a popup: the texts of its title and message; its buttons are HDialogButtons under it.</summary>
    public class HDES_Popup : AbstractHComponentDescriptor
    {
        public Text title;

        public Text message;
    }
}
