/*
 * Holds eleven named light images plus a separate lights array.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_LMVAutomaticInflation : AbstractHComponentDescriptor
    {
        public Image inflationOnLight;

        public Image roadLight;

        public Image trailLight;

        public Image sandLight;

        public Image criticLight;

        public Image burstLight;

        public Image speedLight;

        public Image loadLight;

        public Image emptyLight;

        public Image longLight;

        public Image shortLight;

        /// <summary>
        /// Created with eleven null slots, the same count as the named lights above, but nothing
        /// here copies those lights into it.
        /// </summary>
        public Image[] lights = new Image[11];
    }
}
