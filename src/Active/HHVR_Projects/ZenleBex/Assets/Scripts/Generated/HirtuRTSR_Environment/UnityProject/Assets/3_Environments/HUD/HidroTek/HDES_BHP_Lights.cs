/*
 * Holds two light images, front lights and warning.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_BHP_Lights : AbstractHComponentDescriptor
    {
        public Image FrontLights;

        public Image Warning;
    }
}
