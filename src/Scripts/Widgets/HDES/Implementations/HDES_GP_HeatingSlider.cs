/*
 * Holds a single Slider reference named heatingSlider and adds no behaviour.
 */
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_GP_HeatingSlider : AbstractHComponentDescriptor
    {
        public Slider heatingSlider;
    }
}
