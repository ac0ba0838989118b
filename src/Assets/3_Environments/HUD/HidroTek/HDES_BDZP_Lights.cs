/*
 * Holds two light images, front lights and back lights.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_BDZP_Lights : AbstractHComponentDescriptor
    {
        public Image FrontLights;

        public Image BackLights;
    }
}
