/*
 * Holds mirror, windshield and auxiliary heating controls, each as an image, an icon and a Toggle,
 * declared in blocks: images first, then icons, then toggles.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_PI_LMVHeating : AbstractHComponentDescriptor
    {
        public Image mirrorHeatingImage;

        public Image windshieldHeatingImage;

        public Image auxHeatingImage;

        public Image mirrorHeatingIcon;

        public Image windshieldHeatingIcon;

        public Image auxHeatingIcon;

        public Toggle mirrorHeatingToogle;

        public Toggle windshieldHeatingToogle;

        public Toggle auxHeatingToogle;
    }
}
