/*
 * Holds title and message Text references, with no behaviour.
 */
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_Popup : AbstractHComponentDescriptor
    {
        public Text title;

        public Text message;
    }
}
