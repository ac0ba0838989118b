/*
 * Holds a single Text reference named speedNumbers and adds no behaviour.
 */
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_GP_SpeedNumbers : AbstractHComponentDescriptor
    {
        public Text speedNumbers;
    }
}
